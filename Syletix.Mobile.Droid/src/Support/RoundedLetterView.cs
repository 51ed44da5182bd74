using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Syletix.Mobile.Droid.Support
{
    /// <summary>
    /// Draws a filled circle with centred text. Defaults are "A" in white on cyan.
    /// </summary>
    public class RoundedLetterView : View
    {
        private static Color DEFAULT_TITLE_COLOR = Color.White;
        private static Color DEFAULT_BACKGROUND_COLOR = Color.Cyan;
        /// <summary>
        /// Size in pixels used when the parent does not fix the dimension (AT_MOST caps it,
        /// UNSPECIFIED takes it).
        /// </summary>
        private static readonly int DEFAULT_VIEW_SIZE = 96;

        /// <summary>
        /// Pixel text size used when no rlv_titleSize attribute is given.
        /// </summary>
        private static float DEFAULT_TITLE_SIZE = 25;
        private static string DEFAULT_TITLE = "A";

        Color mTitleColor = DEFAULT_TITLE_COLOR;
        Color mBackgroundColor = DEFAULT_BACKGROUND_COLOR;
        string mText = DEFAULT_TITLE;

        float mTitleSize = DEFAULT_TITLE_SIZE;
        Typeface mFont = Typeface.DefaultFromStyle(TypefaceStyle.Normal);

        TextPaint mTitleTextPaint;
        Paint mBackgroundPaint;
        RectF mInnerRectF;

        int mViewSize;
        bool OnDrawWasCalled = false;

        public RoundedLetterView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public RoundedLetterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public RoundedLetterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init(attrs, defStyle);
        }

        void Init(IAttributeSet attrs, int defStyle)
        {
            // attrs is null for the code-only constructor; the defaults then apply. The typed
            // array must be recycled after reading.
            TypedArray styledAttributes = Context.ObtainStyledAttributes(attrs, Resource.Styleable.RoundedLetterView, defStyle, 0);
            // The title is replaced only when the attribute is present, so the default "A" is kept
            // otherwise.
            if (styledAttributes.HasValue(Resource.Styleable.RoundedLetterView_rlv_title))
            {
                mText = styledAttributes.GetString(Resource.Styleable.RoundedLetterView_rlv_title);
            }

            mTitleColor = styledAttributes.GetColor(Resource.Styleable.RoundedLetterView_rlv_titleColor, DEFAULT_TITLE_COLOR);
            mBackgroundColor = styledAttributes.GetColor(Resource.Styleable.RoundedLetterView_rlv_backgroundColor, DEFAULT_BACKGROUND_COLOR);
            // GetDimension converts the attribute's unit (dp, sp) into pixels.
            mTitleSize = styledAttributes.GetDimension(Resource.Styleable.RoundedLetterView_rlv_titleSize, DEFAULT_TITLE_SIZE);

            styledAttributes.Recycle();

            mTitleTextPaint = new TextPaint()
            {
                Flags = PaintFlags.AntiAlias,
                TextAlign = Paint.Align.Center,
                LinearText = true,
                Color = mTitleColor,
                TextSize = mTitleSize
            };

            mTitleTextPaint.SetTypeface(mFont);

            mBackgroundPaint = new Paint()
            {
                Flags = PaintFlags.AntiAlias,
                Color = mBackgroundColor
            };

            mBackgroundPaint.SetStyle(Paint.Style.Fill);
            mInnerRectF = new RectF();
        }

        // Invalida los TextPaints para recalcular los tamaños de texto
        void InvalidateTextPaints()
        {
            mTitleTextPaint.SetTypeface(mFont);
            mTitleTextPaint.TextSize = mTitleSize;
            mTitleTextPaint.Color = mTitleColor;
            Invalidate();
        }

        // Invalida los Paints para recalcular los colores
        void InvalidatePaints()
        {
            mBackgroundPaint.Color = mBackgroundColor;
            Invalidate();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // Example: an exact spec of 200 x 120 measures 200 x 120, and the circle takes 120.
            int viewWidth = ResolveSize(DEFAULT_VIEW_SIZE, widthMeasureSpec);
            int viewHeight = ResolveSize(DEFAULT_VIEW_SIZE, heightMeasureSpec);

            // The circle diameter is the smaller side so it always fits.
            mViewSize = Math.Min(viewWidth, viewHeight);

            SetMeasuredDimension(viewWidth, viewHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            
            // Si el texto no es nulo dibujar el cuadrado y el texto.
            // Usamos canvas para dibujar nuestra vista personalizada
            // Calculamos el centro de la vista y estableciendo la anchura y alto de acuerdo al mViewSize
            // Dibujar una oval usando los parametros establecidos a mInnerRectF y el background, la saturacion de fondo, en este caso ponemos el Paint
            // Dibujamos el texto centrado en el centro con el paint para el texto
            // Si el texto es nulo refrescamos la vista con Invalidate

            if (mText != null)
            {
                mInnerRectF.Set(0, 0, mViewSize, mViewSize);
                // Centres the square. With 200 x 120 and size 120 the offset is (40, 0). Integer
                // division drops half pixels.
                mInnerRectF.Offset((Width - mViewSize) / 2, (Height - mViewSize) / 2);

                // Calcula el centro I - Calculates the center
                float textCenterVerticalBaselineY = mInnerRectF.CenterY();
                float centerX = mInnerRectF.CenterX();

                // Calcula el centro X - Calculates the center X
                int centerXInt = (int)centerX;
                // Ascent is negative and descent positive. With ascent -20 and descent 5, half
                // their sum is -7.5, so the baseline sits 7.5 px below centre and the glyphs look
                // vertically centred.
                int textCenterVerticalBaselineYInt = (int)(textCenterVerticalBaselineY - (mTitleTextPaint.Descent() + mTitleTextPaint.Ascent()) / 2);

                // Dibuja una oval - Draws the circle
                canvas.DrawOval(mInnerRectF, mBackgroundPaint);

                // Dibuja el texto centrado - Draws the text centered
                canvas.DrawText(mText, centerXInt, textCenterVerticalBaselineYInt, mTitleTextPaint);
            }
            else
            {
                // With null text nothing is drawn and another redraw is requested, so OnDraw keeps
                // repeating until text is set.
                Invalidate();
            }

            OnDrawWasCalled = true;
        }

        #region Getters_Setters

        /// <summary>
        /// Binding target for Text; it redraws without remeasuring.
        /// </summary>
        public string Text
        {
            get => mText;
            set
            {
                mText = value;
                Invalidate();
            }
        }

        public string GetText() => mText;
        public void SetText(string text)
        {

            System.Console.WriteLine($"ON DRAW CALLED?: {OnDrawWasCalled} {text}");
            mText = text;
            Invalidate();
        }

        public Color GetBackgroundColor() => mBackgroundColor;
        /// <summary>
        /// Overrides View's method to recolour the circle paint, not the view background.
        /// </summary>
        public override void SetBackgroundColor(Color backgroundColor)
        {
            mBackgroundColor = backgroundColor;
            InvalidatePaints();
        }

        public float GetTitleSize() => mTitleSize;
        public void SetTitleSize(float titleSize)
        {
            mTitleSize = titleSize;
            InvalidateTextPaints();
        }

        public void SetTextTypeface(Typeface font)
        {
            mFont = font;
            InvalidateTextPaints();
        }

        public void SetTitleColor(Color titleColor)
        {
            mTitleColor = titleColor;
            InvalidateTextPaints();
        }

        #endregion
    }
}
