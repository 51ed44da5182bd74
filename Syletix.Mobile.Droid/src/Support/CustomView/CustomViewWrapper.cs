/*
 * Builds the Android view for one form field from settings collected through a fluent builder, and
 * returns those settings together with the finished view and the ids of its value views. Callers
 * create a Builder with a Context, call the setters (SetType first, since it derives Clickable and
 * Focusable), then call Build. Build chooses a layout by field type: icon rows with a label and a
 * value for most types, a second time row for DateTime, a title with a multi-line box for Label,
 * and a title with a yes/no radio group for Boolean. Taps pass through the private ClickListener
 * into MainAction or SecondaryAction, always with FieldIndex, so one handler can serve many
 * fields.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Content.Res;
using Android.Views;
using Android.Text;
using AndroidX.Core.Content.Resources;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;
using Syletix.Mobile.Core.Localization;

namespace Syletix.Mobile.Droid.Support.CustomView
{
    /// <summary>
    /// Holds the settings of one form field together with the view built for it; only Builder can
    /// create one, through the private constructor.
    /// </summary>
    public class CustomViewWrapper
    {
        /// <summary>
        /// Selects the layout branch in Build. It is normally set through SetType, which also sets
        /// Clickable and Focusable from it.
        /// </summary>
        public FieldType Type { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// Build reads these only when it creates the row containers, so changing them on the
        /// returned wrapper has no effect on views that already exist.
        /// </summary>
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        /// <summary>
        /// Means different things per layout. In icon rows it decides whether tap listeners are
        /// attached, in Label fields it enables the EditText, and in Boolean fields it enables both
        /// radio buttons. If SetEditable is never called it is false.
        /// </summary>
        public bool Editable { get; set; }
        /// <summary>
        /// Passed to MainAction and SecondaryAction. The tap lambdas read it at tap time, not at
        /// Build time, so changing it on the returned wrapper changes the index that later taps
        /// report.
        /// </summary>
        public int FieldIndex { get; set; }
        /// <summary>
        /// Build reads this only for Boolean fields, to pick the checked radio button. Text rows
        /// start empty, and callers fill them through the value view ids.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// When true, the last row's own separator is skipped and one 1-unit bottom border is added
        /// under the whole field instead.
        /// </summary>
        public bool LastView { get; set; }
        /// <summary>
        /// Runs with FieldIndex when an editable non-number row is tapped or when Yes is tapped. It
        /// is read at tap time, so assigning a new action after Build changes what runs.
        /// </summary>
        public Action<int> MainAction { get; set; }
        /// <summary>
        /// Runs with FieldIndex when the time row of an editable DateTime field is tapped or when
        /// No is tapped.
        /// </summary>
        public Action<int> SecondaryAction { get; set; }
        /// <summary>
        /// Id of the main value view, so callers can find it inside View after Build; it stays 0
        /// for yes/no fields.
        /// </summary>
        public int TextViewValueId1 { get; set; }
        /// <summary>
        /// Id of the second value view, set only for DateTime fields, whose time row is separate
        /// from the date row; 0 otherwise.
        /// </summary>
        public int TextViewValueId2 { get; set; }
        /// <summary>
        /// The root vertical layout made by Build; it stays null until Build runs.
        /// </summary>
        public View View { get; set; }

        /// <summary>
        /// Keeps construction inside Builder, so every wrapper comes from the builder's setters and
        /// Build.
        /// </summary>
        private CustomViewWrapper() { }

        /// <summary>
        /// Wraps a single wrapper instance created in the constructor. Each setter writes into that
        /// instance and returns the builder, so calls can be chained and end with Build.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// The one instance that the setters fill and Build returns; the lambdas in Build also
            /// capture it through the builder.
            /// </summary>
            private CustomViewWrapper _customView;
            /// <summary>
            /// Used to create every view and to look up drawables, fonts and colors by name.
            /// </summary>
            private Context _context;

            /// <summary>
            /// The wrapper is created here, so its properties keep their defaults (false, 0, null)
            /// until a setter changes them.
            /// </summary>
            public Builder(Context context)
            {
                _context = context;
                _customView = new CustomViewWrapper();
            }

            /// <summary>
            /// Call this before Build, because Build branches on Type and takes Clickable and
            /// Focusable from what this sets.
            /// </summary>
            public Builder SetType(FieldType type)
            {
                _customView.Type = type;
                // Yes/no and label fields handle input in their own widgets, so their row
                // container is neither clickable nor focusable.
                _customView.Clickable = type != FieldType.Boolean && type != FieldType.Label;
                _customView.Focusable = type != FieldType.Boolean && type != FieldType.Label;
                return this;
            }

            /// <summary>
            /// The same text serves as the icon-row label and as the Boolean or Label title.
            /// </summary>
            public Builder SetLabel(string label)
            {
                _customView.Label = label;
                return this;
            }

            /// <summary>
            /// Read by Build, so it must be called before Build to take effect.
            /// </summary>
            public Builder SetEditable(bool editable)
            {
                _customView.Editable = editable;
                return this;
            }

            /// <summary>
            /// Defaults to 0 if never set, so every field built without it reports index 0 to its
            /// actions.
            /// </summary>
            public Builder SetFieldIndex(int index)
            {
                _customView.FieldIndex = index;
                return this;
            }

            /// <summary>
            /// Used only by Boolean fields. For example "true" or "True" checks Yes, while "False"
            /// or null checks No.
            /// </summary>
            public Builder SetValue(string value)
            {
                _customView.Value = value;
                return this;
            }

            /// <summary>
            /// Mark only the final field of a form, so the form ends with one bottom border rather
            /// than a row separator.
            /// </summary>
            public Builder SetLastView(bool lastView)
            {
                _customView.LastView = lastView;
                return this;
            }

            /// <summary>
            /// Needed before any tap on an editable row or on the Yes button.
            /// </summary>
            public Builder SetMainAction(Action<int> action)
            {
                _customView.MainAction = action;
                return this;
            }

            /// <summary>
            /// Needed before any tap on an editable DateTime time row or on the No button.
            /// </summary>
            public Builder SetSecondaryAction(Action<int> action)
            {
                _customView.SecondaryAction = action;
                return this;
            }

            /// <summary>
            /// Build lays out the views for the field and attaches them to the wrapper. Call it
            /// once per Builder, because every call writes into the same wrapper.
            /// </summary>
            public CustomViewWrapper Build()
            {
                // Root container for the field. Vertical stacking places the DateTime time row and
                // the bottom border under the main row.
                var layout = new LinearLayout(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent),
                    Orientation = Orientation.Vertical
                };
                // Yes/no and Label fields get a title with a radio group or a text box below it;
                // every other type gets an icon row with a label and a value.
                if (_customView.Type != FieldType.Boolean && _customView.Type != FieldType.Label)
                {
                    // Types not matched below, such as Text or Time, keep the info icon; timeImageSrc
                    // is read only for DateTime.
                    var imageSrc = "ico_info_square";
                    var timeImageSrc = "ico_info_square";
                    // Example: Double hits the Integer/Double case and shows ico_hashtag, and Date
                    // shows ico_calendar with no time row.
                    switch (_customView.Type)
                    {
                        case FieldType.Integer:
                        case FieldType.Double:
                            imageSrc = "ico_hashtag";
                            break;
                        case FieldType.Date:
                            imageSrc = "ico_calendar";
                            break;
                        case FieldType.DateTime:
                            imageSrc = "ico_calendar";
                            timeImageSrc = "ico_clock";
                            break;
                        case FieldType.Select:
                        case FieldType.SelectMultiple:
                            imageSrc = "ico_bulleted_options";
                            break;
                    }
                    // Icon box of 30 by 30, pushed down 15 and kept 10 away from the text column.
                    // All sizes pass through Utils.ConvertToDp.
                    RelativeLayout.LayoutParams imageLayoutParams = new RelativeLayout.LayoutParams(Utils.ConvertToDp(30), Utils.ConvertToDp(30))
                    {
                        TopMargin = Utils.ConvertToDp(15),
                        RightMargin = Utils.ConvertToDp(10)
                    };
                    // Pins the icon to the start edge of the row.
                    imageLayoutParams.AddRule(LayoutRules.AlignParentStart);
                    // The icon needs a generated Id because the text column's RightOf rule refers
                    // to it.
                    ImageView imageView = new ImageView(_context)
                    {
                        Id = View.GenerateViewId(),
                        LayoutParameters = imageLayoutParams
                    };
                    // GetIdentifier returns 0 when the named drawable does not exist, and then no
                    // image is shown.
                    imageView.SetImageResource(_context.Resources.GetIdentifier(imageSrc, "drawable", _context.PackageName));

                    // The text column fills the width left over to the right of the icon.
                    RelativeLayout.LayoutParams verticalLayoutLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
                    verticalLayoutLayoutParams.AddRule(LayoutRules.AlignParentEnd);
                    // The text column sits to the right of the icon, so the icon needs its
                    // generated Id before this rule is added.
                    verticalLayoutLayoutParams.AddRule(LayoutRules.RightOf, imageView.Id);
                    LinearLayout verticalLayout = new LinearLayout(_context)
                    {
                        Orientation = Orientation.Vertical,
                        LayoutParameters = verticalLayoutLayoutParams
                    };

                    // Label line above the value, spaced 7 from the row top.
                    TextView labelTextView = new TextView(_context)
                    {
#pragma warning disable XAOBS001 // Target runtime doesn't support static abstract methods
                        Text = _customView.Label,
#pragma warning restore XAOBS001 // Target runtime doesn't support static abstract methods
                        TextSize = 16,
#pragma warning disable CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                        Typeface = ResourcesCompat.GetFont(_context, Resource.Font.montserrat_medium)
#pragma warning restore CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                        ,
                        LayoutParameters = new LinearLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent)
                        {
                            TopMargin = Utils.ConvertToDp(7)
                        },
                    };
                    // Leaves a gap of 4 between the label and the value below it.
                    labelTextView.SetPadding(0, 0, 0, Utils.ConvertToDp(4));

                    // Typed as TextView so it can hold either an EditText or a plain TextView,
                    // because EditText derives from TextView.
                    TextView valueTextView;
                    // Numbers are typed straight into an EditText; every other type shows
                    // read-only text and opens a picker through MainAction.
                    if (_customView.Type == FieldType.Integer || _customView.Type == FieldType.Double)
                    {
                        // Integer allows digits only. Double adds NumberFlagDecimal so a decimal
                        // point can be typed as well.
                        valueTextView = new EditText(_context)
                        {
                            InputType = _customView.Type == FieldType.Integer ? InputTypes.ClassNumber : InputTypes.ClassNumber | InputTypes.NumberFlagDecimal,
                        };
                        // Extra bottom padding keeps the EditText's underline inside the
                        // fixed-height row.
                        valueTextView.SetPadding(0, 0, 0, Utils.ConvertToDp(10));
                    }
                    else
                        valueTextView = new TextView(_context);
                    // The id is generated after the branch, so both an EditText and a plain value
                    // view get one, and it is stored in TextViewValueId1 below.
                    valueTextView.Id = View.GenerateViewId();
                    valueTextView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    valueTextView.TextSize = 15;
#pragma warning disable CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                    valueTextView.Typeface = ResourcesCompat.GetFont(_context, Resource.Font.montserrat_light);
#pragma warning restore CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                    // The label is added before the value so it appears above it in the vertical
                    // column.
                    verticalLayout.AddView(labelTextView);
                    verticalLayout.AddView(valueTextView);
                    // Callers use this id to find and fill the value view inside View.
                    _customView.TextViewValueId1 = valueTextView.Id;

                    // The row height is fixed at 60dp, so the label and value must fit in it.
                    RelativeLayout container = new RelativeLayout(_context)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, Utils.ConvertToDp(60)),
                        Clickable = _customView.Clickable,
                        Focusable = _customView.Focusable
                    };
                    // Ripple background gives tap feedback. As with the icon, an unknown drawable
                    // name resolves to 0.
                    container.SetBackgroundResource(_context.Resources.GetIdentifier("ripple", "drawable", _context.PackageName));
                    // Number rows get no click listener, so that taps reach the EditText instead
                    // of MainAction.
                    if (_customView.Type != FieldType.Integer && _customView.Type != FieldType.Double)
                    {
                        // MainAction must be set when Editable is true, or a tap will throw a
                        // NullReferenceException.
                        if (_customView.Editable)
                            container.SetOnClickListener(new ClickListener(() => {
                                // Reads MainAction and FieldIndex from the wrapper when the tap
                                // happens, not when the listener is attached.
                                _customView.MainAction(_customView.FieldIndex);
                            }));
                    }
                    // The icon goes in first so the column's RightOf rule can resolve against a
                    // sibling in the same RelativeLayout.
                    container.AddView(imageView);
                    container.AddView(verticalLayout);
                    // A DateTime row shares its separator with the time row below it, so the date
                    // half gets none.
                    if (_customView.Type != FieldType.DateTime && !_customView.LastView)
                    {
                        // The separator has no position rules, so the RelativeLayout places it at
                        // its default top-start spot at full width.
                        View separator = new View(_context)
                        {
                            LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent)
                        };
                        separator.SetBackgroundResource(_context.Resources.GetIdentifier("border_bottom", "drawable", _context.PackageName));
                        container.AddView(separator);
                    }
                    // Adds the finished main row to the root. A DateTime time row, if any, is
                    // added below it.
                    layout.AddView(container);

                    // DateTime adds a second, 46dp row with the clock icon; tapping it calls
                    // SecondaryAction, which the time picker uses.
                    if (_customView.Type == FieldType.DateTime)
                    {
                        // Uses a top margin of 8 rather than 15 because this row is 46 high
                        // instead of 60.
                        RelativeLayout.LayoutParams imageChildLayoutParams = new RelativeLayout.LayoutParams(Utils.ConvertToDp(30), Utils.ConvertToDp(30))
                        {
                            TopMargin = Utils.ConvertToDp(8),
                            RightMargin = Utils.ConvertToDp(10)
                        };
                        imageChildLayoutParams.AddRule(LayoutRules.AlignParentStart);
                        ImageView imageChildView = new ImageView(_context)
                        {
                            Id = View.GenerateViewId(),
                            LayoutParameters = imageChildLayoutParams
                        };
                        // Only DateTime reaches here, so timeImageSrc has already been set to
                        // ico_clock by the switch.
                        imageChildView.SetImageResource(_context.Resources.GetIdentifier(timeImageSrc, "drawable", _context.PackageName));

                        // Full-height column, so the CenterVertical gravity below centers the time
                        // text within the 46-high row.
                        RelativeLayout.LayoutParams verticalChildLayoutLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                        verticalChildLayoutLayoutParams.AddRule(LayoutRules.AlignParentEnd);
                        verticalChildLayoutLayoutParams.AddRule(LayoutRules.RightOf, imageChildView.Id);
                        LinearLayout verticalChildLayout = new LinearLayout(_context)
                        {
                            Orientation = Orientation.Vertical,
                            LayoutParameters = verticalChildLayoutLayoutParams
                        };
                        verticalChildLayout.SetGravity(GravityFlags.CenterVertical);

                        // The time row has no label line, only this value view.
                        TextView valueChildTextView = new TextView(_context)
                        {
                            Id = View.GenerateViewId(),
                            LayoutParameters = new LinearLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent),
                            TextSize = 15,
#pragma warning disable CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                            Typeface = ResourcesCompat.GetFont(_context, Resource.Font.montserrat_light)
#pragma warning restore CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                        };
                        // Callers use this id to find and fill the time value, which is separate
                        // from the date in TextViewValueId1.
                        _customView.TextViewValueId2 = valueChildTextView.Id;
                        verticalChildLayout.AddView(valueChildTextView);

                        // Takes the same Clickable and Focusable as the date row; for DateTime
                        // both are true.
                        RelativeLayout containerChild = new RelativeLayout(_context)
                        {
                            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, Utils.ConvertToDp(46)),
                            Clickable = _customView.Clickable,
                            Focusable = _customView.Focusable
                        };
                        // Same ripple feedback as the date row.
                        containerChild.SetBackgroundResource(_context.Resources.GetIdentifier("ripple", "drawable", _context.PackageName));
                        // SecondaryAction must be set when the field is editable, or tapping the
                        // time row will throw.
                        if (_customView.Editable)
                        {
                            containerChild.SetOnClickListener(new ClickListener(() => {
                                _customView.SecondaryAction(_customView.FieldIndex);
                            }));
                        }
                        // Icon first, then the column, for the same RightOf reason as in the date
                        // row.
                        containerChild.AddView(imageChildView);
                        containerChild.AddView(verticalChildLayout);
                        // When this is the last field, the separator is left out and the shared
                        // bottom border at the end of Build is used instead.
                        if (!_customView.LastView)
                        {
                            View childSeparator = new View(_context)
                            {
                                LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent)
                            };
                            childSeparator.SetBackgroundResource(_context.Resources.GetIdentifier("border_bottom", "drawable", _context.PackageName));
                            containerChild.AddView(childSeparator);
                        }
                        // Stacks the time row under the date row inside the root layout.
                        layout.AddView(containerChild);
                    }
                }
                else
                {
                    // Title block for Boolean and Label fields, spaced 20 from the field above.
                    LinearLayout.LayoutParams titleContainerLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
                    {
                        TopMargin = Utils.ConvertToDp(20)
                    };
                    // A vertical wrapper, so the border below spans the full width under the
                    // title.
                    LinearLayout titleContainer = new LinearLayout(_context)
                    {
                        Orientation = Orientation.Vertical,
                        LayoutParameters = titleContainerLayoutParams
                    };
                    // Draws the border drawable behind the title block to separate the heading
                    // from the input.
                    titleContainer.SetBackgroundResource(_context.Resources.GetIdentifier("border_bottom", "drawable", _context.PackageName));
                    // The title is inset 20 from the start edge and sits 6 above the border.
                    LinearLayout.LayoutParams titleLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
                    {
                        BottomMargin = Utils.ConvertToDp(6),
                        LeftMargin = Utils.ConvertToDp(20)
                    };
                    // Shows the field's Label as a heading instead of as a row label.
                    TextView titleTextView = new TextView(_context)
                    {
                        LayoutParameters = titleLayoutParams,
                        TextSize = 16,
#pragma warning disable CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                        Typeface = ResourcesCompat.GetFont(_context, Resource.Font.montserrat_medium),
#pragma warning restore CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
#pragma warning disable XAOBS001 // Target runtime doesn't support static abstract methods
                        Text = _customView.Label
#pragma warning restore XAOBS001 // Target runtime doesn't support static abstract methods
                    };
                    // All caps and the primary color mark the line as a heading.
                    titleTextView.SetAllCaps(true);
                    titleTextView.SetTextColor(ResourcesCompat.GetColorStateList(_context.Resources, Resource.Color.colorPrimary, null));
                    titleContainer.AddView(titleTextView);
                    layout.AddView(titleContainer);
                    // Label fields get a free-text box; everything else reaching this branch is
                    // Boolean and gets radio buttons.
                    if (_customView.Type == FieldType.Label)
                    {
                        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
                        {
                            LeftMargin = Utils.ConvertToDp(16)
                        };
                        // Multi-line text input. Its id goes to TextViewValueId1 so callers can
                        // read what was typed.
                        EditText valueTextView = new EditText(_context)
                        {
                            Id = View.GenerateViewId(),
                            LayoutParameters = layoutParams,
                            TextSize = 15,
#pragma warning disable CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                            Typeface = ResourcesCompat.GetFont(_context, Resource.Font.montserrat_light),
#pragma warning restore CA1422 // Validar compatibilidad de la plataforma: se ha marcado como no compatible en Android 23.0 y superior
                            InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine
                        };
                        _customView.TextViewValueId1 = valueTextView.Id;
                        // A disabled EditText is shown but cannot be edited, which makes a Label
                        // field read-only.
                        valueTextView.Enabled = _customView.Editable;
                        layout.AddView(valueTextView);
                    }
                    else
                    {
                        LinearLayout yesOrNoContainer = new LinearLayout(_context)
                        {
                            LayoutParameters = new LinearLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent),
                            Orientation = Orientation.Horizontal
                        };
                        yesOrNoContainer.SetGravity(GravityFlags.CenterHorizontal);
                        yesOrNoContainer.SetPadding(0, Utils.ConvertToDp(5), 0, Utils.ConvertToDp(5));
                        // Margins of 8 on every side, with start and end set as well as left and
                        // right for right-to-left layouts.
                        LinearLayout.LayoutParams radioGroupParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
                        {
                            TopMargin = Utils.ConvertToDp(8),
                            BottomMargin = Utils.ConvertToDp(8),
                            LeftMargin = Utils.ConvertToDp(8),
                            RightMargin = Utils.ConvertToDp(8),
                            MarginStart = Utils.ConvertToDp(8),
                            MarginEnd = Utils.ConvertToDp(8),
                            Gravity = GravityFlags.CenterHorizontal
                        };
                        // Holds the two buttons side by side. Being a RadioGroup, checking one
                        // unchecks the other.
                        RadioGroup radioGroup = new RadioGroup(_context)
                        {
                            LayoutParameters = radioGroupParams,
                            Orientation = Orientation.Horizontal
                        };
                        radioGroup.SetBackgroundResource(_context.Resources.GetIdentifier("radio_group", "drawable", _context.PackageName));
                        // Fixed 120 by 25 button. Enabled follows Editable, so a read-only field
                        // shows its answer without letting it change.
                        RadioButton yesRadioButton = new RadioButton(_context)
                        {
                            Id = View.GenerateViewId(),
                            LayoutParameters = new LinearLayout.LayoutParams(Utils.ConvertToDp(120), Utils.ConvertToDp(25)),
                            Text = AppResources.Yes,
                            Gravity = GravityFlags.Center,
                            Enabled = _customView.Editable
                        };
                        // The selector background shows the checked state.
                        yesRadioButton.SetBackgroundResource(_context.Resources.GetIdentifier("radio_button_selector", "drawable", _context.PackageName));
                        yesRadioButton.SetTextColor(ResourcesCompat.GetColorStateList(_context.Resources, Resource.Color.colorBlackOpac, null));
                        // A transparent button drawable hides the round radio mark, so only the
                        // selector background shows which choice is picked.
                        yesRadioButton.SetButtonDrawable(global::Android.Resource.Color.Transparent);
                        // Yes calls MainAction and No calls SecondaryAction. Both are required
                        // even when the buttons are disabled, in case the listener fires.
                        yesRadioButton.SetOnClickListener(new ClickListener(() => {
                            // Reads MainAction and FieldIndex when the tap happens.
                            _customView.MainAction(_customView.FieldIndex);
                        }));
                        // Built the same way as Yes, so both buttons look and size alike.
                        RadioButton noRadioButton = new RadioButton(_context)
                        {
                            Id = View.GenerateViewId(),
                            LayoutParameters = new LinearLayout.LayoutParams(Utils.ConvertToDp(120), Utils.ConvertToDp(25)),
                            Text = AppResources.No,
                            Gravity = GravityFlags.Center,
                            Enabled = _customView.Editable
                        };
                        noRadioButton.SetBackgroundResource(_context.Resources.GetIdentifier("radio_button_selector", "drawable", _context.PackageName));
                        noRadioButton.SetTextColor(ResourcesCompat.GetColorStateList(_context.Resources, Resource.Color.colorBlackOpac, null));
                        noRadioButton.SetButtonDrawable(global::Android.Resource.Color.Transparent);
                        noRadioButton.SetOnClickListener(new ClickListener(() => {
                            // Reads SecondaryAction and FieldIndex when the tap happens.
                            _customView.SecondaryAction(_customView.FieldIndex);
                        }));
                        // Yes is added first, so it is shown on the start side.
                        radioGroup.AddView(yesRadioButton);
                        radioGroup.AddView(noRadioButton);
                        // An empty or null Value selects No. A value other than "True" or "False"
                        // (case ignored) makes bool.Parse throw a FormatException.
                        radioGroup.Check(!string.IsNullOrEmpty(_customView.Value) && bool.Parse(_customView.Value) ? yesRadioButton.Id : noRadioButton.Id);
                        // Added straight to the root layout, below the title block.
                        layout.AddView(radioGroup);
                    }
                }
                // Yes/no, Label and last fields end with a 1dp bottom border; other rows already
                // draw their own separator.
                if (_customView.LastView || _customView.Type == FieldType.Label || _customView.Type == FieldType.Boolean)
                {
                    // A 1-high strip using the same border drawable as the row separators.
                    View bottomSeparator = new View(_context)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, Utils.ConvertToDp(1))
                    };
                    bottomSeparator.SetBackgroundResource(_context.Resources.GetIdentifier("border_bottom", "drawable", _context.PackageName));
                    layout.AddView(bottomSeparator);
                }

                // Set last, after every child is in place.
                _customView.View = layout;

                // Returns the builder's single wrapper. A second Build would replace View and the
                // stored ids on this same object.
                return _customView;
            }
        }

        /// <summary>
        /// Adapts a .NET Action to Android's click interface; it inherits from Java.Lang.Object so
        /// Android can hold a reference to it.
        /// </summary>
        private class ClickListener : Java.Lang.Object, View.IOnClickListener
        {
            /// <summary>
            /// The delegate to run on each click; it is set once in the constructor.
            /// </summary>
            private Action _action;

            /// <summary>
            /// Each listener in Build wraps one lambda that calls MainAction or SecondaryAction
            /// with FieldIndex.
            /// </summary>
            public ClickListener(Action action)
            {
                _action = action;
            }

            public void OnClick(View v)
            {
                // Calls the wrapped delegate with no arguments. The clicked view is ignored
                // because the lambda already knows which action and index to use.
                _action();
            }
        }
    }

}
