/*
 * Edit text that reads the customFont attribute from its layout, loads that asset as a typeface
 * and applies it, keeping the bold or italic style the view already has. If the font cannot be
 * loaded, the error is logged and the previous typeface stays.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Edit text that loads a bundled font named by its layout settings and applies it, keeping the
    /// current bold or italic style.
    /// </summary>
    public class DalvirenCustomEditText : EditText
    {
        protected DalvirenCustomEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DalvirenCustomEditText(Context context) : this(context, null)
        {
        }

        public DalvirenCustomEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public DalvirenCustomEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // Reads the CustomFonts styleable from the layout attributes; a view built in code
            // passes null attributes, so fontName comes back null and no font is set.
            TypedArray typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomFonts);
            string fontName = typedArray.GetString(Resource.Styleable.CustomFonts_customFont);
            if (fontName != null)
            {
                SetCustomFont(fontName);
            }
            // The typed array is released only after the font name has been read from it, since a
            // recycled array must not be read again.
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
                // A missing or unreadable asset ends here, leaving the view with the typeface it
                // had.
                Log.Error("_Xamdroid", string.Format("Could not get Typeface: {0} Error: {1}", asset, e.ToString()));
                return;
            }
            if (tf != null)
            {
                var style = TypefaceStyle.Normal;
                // Typeface is null before any font has been set, and then the style stays Normal;
                // otherwise an existing bold or italic carries over to the new font.
                if (Typeface != null)
                {
                    style = Typeface.Style;
                }
                SetTypeface(tf, style);
            }
        }
    }
}
