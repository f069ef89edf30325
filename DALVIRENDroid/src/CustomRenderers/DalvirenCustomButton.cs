/*
 * Button that, when created, reads a font asset path from the CustomButtonFonts styleable
 * attributes and hands it to SetCustomFont. That method loads the font from the app's assets and
 * applies it, keeping the button's current bold or italic style. If loading throws, the error is
 * logged and the existing typeface is left in place.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Content.Res;
using Android.Graphics;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenCustomButton : Button
    {
        /// <summary>
        /// Chains to the three-argument constructor, so buttons created in code also do the
        /// attribute lookup, with null attrs and style 0.
        /// </summary>
        public DalvirenCustomButton(Context context) : this(context, null)
        {
        }

        public DalvirenCustomButton(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }
        public DalvirenCustomButton(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomButtonFonts);
            string fontName = typedArray.GetString(Resource.Styleable.CustomButtonFonts_customFont);
            SetCustomFont(fontName);
            // Recycle returns the array to the framework's pool, so it comes only after the font
            // name has been read.
            typedArray.Recycle();
        }
        
        public void SetCustomFont(string asset)
        {
            Typeface tf = null;
            try
            {
                tf = Typeface.CreateFromAsset(Context.Assets, asset);
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("_Xamdroid", string.Format("Could not get Typeface: {0} Error: {1}", asset, e.ToString()));
                return;
            }

            if (tf != null)
            {
                TypefaceStyle style = TypefaceStyle.Normal;
                // Keeps the current style; for example, a Bold button stays Bold in the new face,
                // while a button with no typeface yet falls back to Normal.
                if (this.Typeface != null)
                    style = this.Typeface.Style;
                this.SetTypeface(tf, style);
            }
        }
    }
}
