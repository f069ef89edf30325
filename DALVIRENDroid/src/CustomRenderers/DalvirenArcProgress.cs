/*
 * Draws a circular progress gauge as an Android view. It shows a background arc with a gap at the
 * bottom, a second arc whose sweep grows with progress/max, the progress number centred with a
 * suffix after it, and an optional label in the gap. The constructor computes defaults from the
 * display density, overrides them from the ArcProgress styleable attributes, then builds the
 * paints. Each setter stores its value and calls Invalidate, which is overridden to rebuild both
 * paints before a redraw. OnMeasure sets the arc bounds and gap height that OnDraw uses, and the
 * settings and progress are saved to and restored from a Bundle.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using DALVIREN.Core.Helpers;
using Java.Lang;
using Java.Util;
using System.Diagnostics;
using System.Text;
using static Android.Icu.Text.DecimalFormatSymbols;
using Android.Icu.Text;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenArcProgress : View
    {
        /// <summary>
        /// Bundle keys for OnSaveInstanceState and OnRestoreInstanceState; this first one holds the
        /// base view's own saved state, and each of the others holds one property.
        /// </summary>
        static string INSTANCE_STATE = "saved_instance";
        static string INSTANCE_STROKE_WIDTH = "stroke_width";
        static string INSTANCE_SUFFIX_TEXT_SIZE = "suffix_text_size";
        static string INSTANCE_SUFFIX_TEXT_PADDING = "suffix_text_padding";
        static string INSTANCE_BOTTOM_TEXT_SIZE = "bottom_text_size";
        static string INSTANCE_BOTTOM_TEXT = "bottom_text";
        static string INSTANCE_TEXT_SIZE = "text_size";
        static string INSTANCE_TEXT_COLOR = "text_color";
        static string INSTANCE_PROGRESS = "progress";
        static string INSTANCE_MAX = "max";
        static string INSTANCE_FINISHED_STROKE_COLOR = "finished_stroke_color";
        static string INSTANCE_UNFINISHED_STROKE_COLOR = "unfinished_stroke_color";
        static string INSTANCE_ARC_ANGLE = "arc_angle";
        static string INSTANCE_SUFFIX = "suffix";

        /// <summary>
        /// Stroke paint shared by both arcs; OnDraw sets its color before each DrawArc.
        /// </summary>
        private Paint paint;
        /// <summary>
        /// Shared by the progress number, the suffix and the bottom label; OnDraw sets its size
        /// before drawing each of them.
        /// </summary>
        protected Paint textPaint;
        /// <summary>
        /// Arc bounds, set in OnMeasure and inset by half the stroke width on every side so the
        /// stroke is not clipped at the view edges.
        /// </summary>
        private RectF rectF = new RectF();

        private float strokeWidth;
        private float suffixTextSize;
        private float bottomTextSize;
        private string bottomText;
        private float textSize;
        private int textColor;
        /// <summary>
        /// Stored rounded to at most two decimals, and above max wrapped by setProgress.
        /// </summary>
        private float progress = 0;
        /// <summary>
        /// Once set, it is positive, because setMax ignores values of 0 or less.
        /// </summary>
        private int max;
        private int finishedStrokeColor;
        private int unfinishedStrokeColor;
        /// <summary>
        /// Total sweep of the gauge in degrees; the rest of the circle, 360 minus this, is the gap
        /// centred at the bottom.
        /// </summary>
        private float arcAngle;
        private string suffixText = "%";

        private float suffixTextPadding;

        /// <summary>
        /// Height in pixels from the circle's lowest point up to the level of the arc ends; it
        /// stays 0 until OnMeasure or OnDraw works it out.
        /// </summary>
        private float arcBottomHeight;

        private float default_suffix_text_size;
        private float default_suffix_padding;
        private float default_bottom_text_size;
        private float default_stroke_width;
        private string default_suffix_text = "%";
        private int default_finished_color = Color.White;
        private int default_unfinished_color = Color.Rgb(72, 106, 176);
        private int default_text_color = Color.Rgb(66, 145, 241);
        private float default_text_size;
        private int default_max = 100;
        /// <summary>
        /// 288 degrees leaves a 72 degree gap at the bottom.
        /// </summary>
        private float default_arc_angle = 288;
        private int min_size;

        /// <summary>
        /// Converts dp to pixels by the screen density plus one pixel; at density 2, 4 dp gives 4 *
        /// 2 + 1 = 9 px.
        /// </summary>
        public static float dp2px(Resources resources, float dp)
        {
            float scale = resources.DisplayMetrics.Density;
            return dp * scale + 1f;
        }

        /// <summary>
        /// Uses ScaledDensity, which also carries the user's font size setting, so the text
        /// defaults follow that setting.
        /// </summary>
        public static float sp2px(Resources resources, float sp)
        {
            float scale = resources.DisplayMetrics.ScaledDensity;
            return sp * scale;
        }

        public DalvirenArcProgress(Context context) : this(context, null)
        {

        }

        public DalvirenArcProgress(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// Defaults are computed before initByAttributes because each attribute lookup falls back
        /// to them. The TypedArray is recycled right after it is read and must not be used after
        /// that.
        /// </summary>
        public DalvirenArcProgress(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            default_text_size = DalvirenArcProgress.sp2px(this.Resources, 18);
            min_size = (int)DalvirenArcProgress.dp2px(this.Resources, 100);
            default_text_size = DalvirenArcProgress.sp2px(Resources, 40);
            default_suffix_text_size = DalvirenArcProgress.sp2px(Resources, 15);
            default_suffix_padding = DalvirenArcProgress.dp2px(Resources, 4);
            default_suffix_text = "%";
            default_bottom_text_size = DalvirenArcProgress.sp2px(Resources, 10);
            default_stroke_width = DalvirenArcProgress.dp2px(Resources, 4);

            TypedArray attributes = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ArcProgress, defStyleAttr, 0);
            initByAttributes(attributes);
            attributes.Recycle();

            // Runs last so the paints pick up strokeWidth, textSize and textColor from the
            // attributes; the Invalidate calls made by setMax and setProgress inside
            // initByAttributes build paints before strokeWidth has been read.
            initPainters();
        }

        /// <summary>
        /// Reads each styleable value, falling back to the constructor's defaults. setMax must run
        /// before setProgress, because setProgress wraps against getMax; with max still 0 a
        /// positive progress would be taken modulo 0 and become NaN.
        /// </summary>
        protected void initByAttributes(TypedArray attributes)
        {

            finishedStrokeColor = attributes.GetColor(Resource.Styleable.ArcProgress_arc_finished_color, default_finished_color);
            unfinishedStrokeColor = attributes.GetColor(Resource.Styleable.ArcProgress_arc_unfinished_color, default_unfinished_color);
            textColor = attributes.GetColor(Resource.Styleable.ArcProgress_arc_text_color, default_text_color);
            textSize = attributes.GetDimension(Resource.Styleable.ArcProgress_arc_text_size, default_text_size);
            arcAngle = attributes.GetFloat(Resource.Styleable.ArcProgress_arc_angle, default_arc_angle);
            setMax(attributes.GetInt(Resource.Styleable.ArcProgress_arc_max, default_max));
            setProgress(attributes.GetFloat(Resource.Styleable.ArcProgress_arc_progress, 0));
            strokeWidth = attributes.GetDimension(Resource.Styleable.ArcProgress_arc_stroke_width, default_stroke_width);
            suffixTextSize = attributes.GetDimension(Resource.Styleable.ArcProgress_arc_suffix_text_size, default_suffix_text_size);
            // A missing or empty suffix attribute falls back to the default "%".
            suffixText = TextUtils.IsEmpty(attributes.GetString(Resource.Styleable.ArcProgress_arc_suffix_text)) ? default_suffix_text : attributes.GetString(Resource.Styleable.ArcProgress_arc_suffix_text);
            suffixTextPadding = attributes.GetDimension(Resource.Styleable.ArcProgress_arc_suffix_text_padding, default_suffix_padding);


            bottomTextSize = attributes.GetDimension(Resource.Styleable.ArcProgress_arc_bottom_text_size, default_bottom_text_size);
            // Null when the attribute is absent; OnDraw then skips the bottom label, because
            // TextUtils.IsEmpty treats null as empty.
            bottomText = attributes.GetString(Resource.Styleable.ArcProgress_arc_bottom_text);
        }

        /// <summary>
        /// Creates new paints from the current fields on every call, so a setter's change to text
        /// size, text color or stroke width shows on the next draw. The stroke color set here is
        /// replaced in OnDraw before each arc.
        /// </summary>
        protected void initPainters()
        {
            textPaint = new TextPaint();
            textPaint.Color = new Color(textColor);
            textPaint.TextSize = textSize;
            textPaint.AntiAlias = true;

            paint = new Paint();
            paint.Color = new Color(default_unfinished_color);
            paint.AntiAlias = true;
            paint.StrokeWidth = strokeWidth;
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeCap = Paint.Cap.Round;
        }

        /// <summary>
        /// Every setter goes through here, so each change rebuilds the paints before the redraw is
        /// requested.
        /// </summary>
        public override void Invalidate()
        {
            initPainters();
            base.Invalidate();
        }

        public float getStrokeWidth()
        {
            return strokeWidth;
        }

        public void setStrokeWidth(float strokeWidth)
        {
            this.strokeWidth = strokeWidth;
            this.Invalidate();
        }

        public float getSuffixTextSize()
        {
            return suffixTextSize;
        }

        public void setSuffixTextSize(float suffixTextSize)
        {
            this.suffixTextSize = suffixTextSize;
            this.Invalidate();
        }

        public string getBottomText()
        {
            return bottomText;
        }

        public void setBottomText(string bottomText)
        {
            this.bottomText = bottomText;
            this.Invalidate();
        }

        public float getProgress()
        {
            return progress;
        }

        /// <summary>
        /// Rounds to at most two decimals by formatting and parsing back; the US symbols keep the
        /// decimal separator a '.', which Float.ValueOf needs. A value above max is wrapped to the
        /// remainder: with max 100, 45.678 becomes 45.68, 150 becomes 50, and exactly 100 stays
        /// 100. If formatting or parsing throws, the error is logged and progress keeps its old
        /// value.
        /// </summary>
        public void setProgress(float progress)
        {
            try
            {
                NumberFormat format = new DecimalFormat("#.##", GetInstance(Locale.Us));
                this.progress = Float.ValueOf(format.Format((double)progress)).FloatValue();

                
                if (this.progress > getMax())
                {
                    this.progress %= getMax();
                }
                this.Invalidate();
            }catch(System.Exception ex)
            {
                DALVIRENLoger.WriteLine("Dalviren Arc progress " + progress.ToString() + ex.StackTrace, false);
            }
        }



        

        public int getMax()
        {
            return max;
        }

        /// <summary>
        /// Values of 0 or less are ignored and the previous max is kept; a new max does not re-wrap
        /// the current progress.
        /// </summary>
        public void setMax(int max)
        {
            if (max > 0)
            {
                this.max = max;
                Invalidate();
            }
        }

        public float getBottomTextSize()
        {
            return bottomTextSize;
        }

        public void setBottomTextSize(float bottomTextSize)
        {
            this.bottomTextSize = bottomTextSize;
            this.Invalidate();
        }

        public float getTextSize()
        {
            return textSize;
        }

        public void setTextSize(float textSize)
        {
            this.textSize = textSize;
            this.Invalidate();
        }


        public int getTextColor()
        {
            return textColor;
        }

        public void setTextColor(int textColor)
        {
            this.textColor = textColor;
            this.Invalidate();
        }

        public int getFinishedStrokeColor()
        {
            return finishedStrokeColor;
        }

        public void setFinishedStrokeColor(int finishedStrokeColor)
        {
            this.finishedStrokeColor = finishedStrokeColor;
            this.Invalidate();
        }

        public int getUnfinishedStrokeColor()
        {
            return unfinishedStrokeColor;
        }

        public void setUnfinishedStrokeColor(int unfinishedStrokeColor)
        {
            this.unfinishedStrokeColor = unfinishedStrokeColor;
            this.Invalidate();
        }

        public float getArcAngle()
        {
            return arcAngle;
        }

        public void setArcAngle(float arcAngle)
        {
            this.arcAngle = arcAngle;
            this.Invalidate();
        }

        public string getSuffixText()
        {
            return suffixText;
        }

        public void setSuffixText(string suffixText)
        {
            this.suffixText = suffixText;
            this.Invalidate();
        }

        public float getSuffixTextPadding()
        {
            return suffixTextPadding;
        }

        public void setSuffixTextPadding(float suffixTextPadding)
        {
            this.suffixTextPadding = suffixTextPadding;
            this.Invalidate();
        }

        /// <summary>
        /// Both return min_size, which the constructor sets to 100 dp in pixels, for height and
        /// width alike.
        /// </summary>
        protected virtual int SuggestedMinimumHeight()
        {
            return this.min_size;
        }

        protected virtual int SuggestedMinimumWidth()
        {
            return this.min_size;
        }

        /// <summary>
        /// Uses the given measure specs as the measured size, then fits the arc rectangle to the
        /// full width and height. The gap height is radius * (1 - cos(half the gap)). For example,
        /// with width 200 and arcAngle 288, radius is 100 and half the gap is 36 degrees; cos 36 is
        /// about 0.809, so arcBottomHeight is about 19.1 px.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);
            int realWidth = MeasureSpec.GetSize(widthMeasureSpec);

            rectF.Set(strokeWidth / 2f, strokeWidth / 2f, realWidth - strokeWidth / 2f, MeasureSpec.GetSize(heightMeasureSpec) - strokeWidth / 2f);
            float radius = realWidth / 2f;
            float angle = (360 - arcAngle) / 2;
            arcBottomHeight = radius * (float)(1 - Java.Lang.Math.Cos(angle / 180 * System.Math.PI));
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // Android measures angles clockwise from 3 o'clock, so 270 is the top, and centring
            // the sweep there puts the gap at the bottom. With arcAngle 288 the arc starts at 126
            // degrees and ends at 414, which is 54.
            float startAngle = 270 - arcAngle / 2;
            // Fraction of the gauge that is filled: progress 50 of max 100 with arcAngle 288
            // sweeps 144 degrees.
            float finishedSweepAngle = progress / getMax() * arcAngle;
            float finishedStartAngle = startAngle;

            // With zero progress the sweep is 0, and the finished arc's start is moved to 0.01
            // degrees.
            if (progress == 0)
            {
                finishedStartAngle = 0.01f;
            }
            // The unfinished arc is drawn first over the full sweep, so the finished arc paints on
            // top of it.
            paint.Color = new Color(unfinishedStrokeColor);
            canvas.DrawArc(rectF, startAngle, arcAngle, false, paint);
            paint.Color = new Color(finishedStrokeColor);
            canvas.DrawArc(rectF, finishedStartAngle, finishedSweepAngle, false, paint);

            string text = getProgress().ToString();
            if (!TextUtils.IsEmpty(text))
            {
                textPaint.Color = new Color(textColor);
                textPaint.TextSize = textSize;
                // Ascent is negative, so this sum is minus the text's height, and the baseline
                // below puts the middle of the number at the view's vertical centre.
                float textHeight = textPaint.Descent() + textPaint.Ascent();
                float textBaseline = (Height - textHeight) / 2.0f;
                canvas.DrawText(text, (Width - textPaint.MeasureText(text)) / 2.0f, textBaseline, textPaint);
                textPaint.TextSize = suffixTextSize;
                float suffixHeight = textPaint.Descent() + textPaint.Ascent();
                // The suffix starts at the centre plus the number's width plus the padding, and
                // its baseline is shifted so its top lines up with the top of the number.
                canvas.DrawText(suffixText, Width / 2.0f + textPaint.MeasureText(text) + suffixTextPadding, textBaseline + textHeight - suffixHeight, textPaint);
            }

            // If OnMeasure has not set the gap height, it is computed here from the drawn width;
            // with arcAngle 360 the result stays 0 and this runs on every draw.
            if (arcBottomHeight == 0)
            {
                float radius = Width / 2f;
                float angle = (360 - arcAngle) / 2f;
                arcBottomHeight = radius * (float)(1 - Java.Lang.Math.Cos(angle / 180 * System.Math.PI));
            }

            if (!TextUtils.IsEmpty(getBottomText()))
            {
                textPaint.TextSize = bottomTextSize;
                // Centres the bottom label vertically on the level of the arc ends, which is
                // arcBottomHeight above the view's bottom edge.
                float bottomTextBaseline = Height - arcBottomHeight - (textPaint.Descent() + textPaint.Ascent()) / 2;
                canvas.DrawText(getBottomText(), (Width - textPaint.MeasureText(getBottomText())) / 2.0f, bottomTextBaseline, textPaint);
            }
        }

        /// <summary>
        /// Nests the base view's state under INSTANCE_STATE and stores each property in the same
        /// Bundle under its own key.
        /// </summary>
        protected override IParcelable OnSaveInstanceState()
        {
            Bundle bundle = new Bundle();
            bundle.PutParcelable(INSTANCE_STATE, base.OnSaveInstanceState());
            bundle.PutFloat(INSTANCE_STROKE_WIDTH, this.getStrokeWidth());
            bundle.PutFloat(INSTANCE_SUFFIX_TEXT_SIZE, this.getSuffixTextSize());
            bundle.PutFloat(INSTANCE_SUFFIX_TEXT_PADDING, this.getSuffixTextPadding());
            bundle.PutFloat(INSTANCE_BOTTOM_TEXT_SIZE, this.getBottomTextSize());
            bundle.PutString(INSTANCE_BOTTOM_TEXT, this.getBottomText());
            bundle.PutFloat(INSTANCE_TEXT_SIZE, this.getTextSize());
            bundle.PutInt(INSTANCE_TEXT_COLOR, this.getTextColor());
            bundle.PutFloat(INSTANCE_PROGRESS, this.getProgress());
            bundle.PutInt(INSTANCE_MAX, this.getMax());
            bundle.PutInt(INSTANCE_FINISHED_STROKE_COLOR, this.getFinishedStrokeColor());
            bundle.PutInt(INSTANCE_UNFINISHED_STROKE_COLOR, this.getUnfinishedStrokeColor());
            bundle.PutFloat(INSTANCE_ARC_ANGLE, this.getArcAngle());
            bundle.PutString(INSTANCE_SUFFIX, this.getSuffixText());
            return bundle;
        }

        /// <summary>
        /// Only a Bundle is read here; any other state goes straight to the base class. setMax runs
        /// before setProgress so the restored progress wraps against the restored max, and
        /// initPainters rebuilds the paints from the restored fields. If an exception occurs, it is
        /// logged and the rest of the restore is skipped.
        /// </summary>
        protected override void OnRestoreInstanceState(IParcelable state)
        {
            try
            {
                if (state is Bundle)
                {
                    Bundle bundle = (Bundle)state;
                    this.strokeWidth = bundle.GetFloat(INSTANCE_STROKE_WIDTH);
                    this.suffixTextSize = bundle.GetFloat(INSTANCE_SUFFIX_TEXT_SIZE);
                    this.suffixTextPadding = bundle.GetFloat(INSTANCE_SUFFIX_TEXT_PADDING);
                    this.bottomTextSize = bundle.GetFloat(INSTANCE_BOTTOM_TEXT_SIZE);
                    this.bottomText = bundle.GetString(INSTANCE_BOTTOM_TEXT);
                    this.textSize = bundle.GetFloat(INSTANCE_TEXT_SIZE);
                    this.textColor = bundle.GetInt(INSTANCE_TEXT_COLOR);
                    this.setMax(bundle.GetInt(INSTANCE_MAX));
                    this.setProgress(bundle.GetFloat(INSTANCE_PROGRESS));
                    this.finishedStrokeColor = bundle.GetInt(INSTANCE_FINISHED_STROKE_COLOR);
                    this.unfinishedStrokeColor = bundle.GetInt(INSTANCE_UNFINISHED_STROKE_COLOR);
                    this.suffixText = bundle.GetString(INSTANCE_SUFFIX);
                    this.initPainters();
                    base.OnRestoreInstanceState((IParcelable)bundle.GetParcelable(INSTANCE_STATE));
                    return;
                }
                base.OnRestoreInstanceState(state);
            }catch(System.Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }
    }
}
