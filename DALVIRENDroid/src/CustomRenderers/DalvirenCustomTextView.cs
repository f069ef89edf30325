/*
 * TextView that, when created, reads an optional font asset path from the CustomFonts styleable
 * attributes. If a path is given, SetCustomFont loads it from the app's assets and applies it,
 * keeping the view's current style. Load failures are logged under the _Xamdroid tag and leave the
 * typeface as it was.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using DALVIREN;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenCustomTextView : TextView
    {
        /// <summary>
        /// Constructor for the JNI handle the runtime passes when wrapping an existing Java object;
        /// it skips the attribute lookup and font loading.
        /// </summary>
        protected DalvirenCustomTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DalvirenCustomTextView(Context context) : this(context, null)
        {
        }

        public DalvirenCustomTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public DalvirenCustomTextView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            TypedArray typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomFonts);
            string fontName = typedArray.GetString(Resource.Styleable.CustomFonts_customFont);
            // GetString gives null when the attribute is missing, and then no asset load is tried,
            // so the view keeps its default typeface.
            if (fontName != null)
            {
                SetCustomFont(fontName);
            }
            typedArray.Recycle();
        }

        public void SetCustomFont(String asset)
        {
            Typeface tf = null;
            try
            {
                tf = Typeface.CreateFromAsset(Context.Assets, asset);
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("_Xamdroid", string.Format("Could not get Typeface: {0} Error: {1}", asset,
                                                                  e.ToString()));
                // Returning here skips SetTypeface, so a font that failed to load never replaces
                // the current one.
                return;
            }
            if (tf != null)
            {
                var style = TypefaceStyle.Normal;
                // The current style carries over, so an italic view stays italic in the new face;
                // with no typeface set it uses Normal.
                if (Typeface != null)
                {
                    style = this.Typeface.Style;
                }

                SetTypeface(tf, style);
            }
        }
    }
}
