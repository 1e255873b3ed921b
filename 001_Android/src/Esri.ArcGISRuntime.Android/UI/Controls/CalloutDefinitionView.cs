/*
 * Builds a callout view from a CalloutDefinition, with an optional icon on the left, a vertical
 * title and detail text stack in the middle, and an optional button image on the right. The three
 * parts are placed with RelativeLayout rules that refer to the ids 1 and 2. Both images load
 * asynchronously, and their continuations run on the synchronization context captured at
 * construction. If an image's reserved width changes, the view measures itself again using the
 * last measure specs it recorded. SetText and SetDetailsText update the text and its visibility,
 * then notify a Callout parent so it can react.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.Text;
using Esri.ArcGISRuntime.Internal;
using static System.Math;

namespace Esri.ArcGISRuntime.UI.Controls
{
  internal class CalloutDefinitionView : RelativeLayout
  {
    public CalloutDefinition CalloutDefinition { get; private set; }
    TextView _title;
    TextView _detail;
    /// <summary>
    /// Pixel width reserved for the icon, padding included; OnMeasure subtracts it from the space
    /// given to the text, and it stays 0 when there is no icon.
    /// </summary>
    int _iconWidth;
    int _buttonWidth;
    /// <summary>
    /// Measure specs recorded at the end of each OnMeasure so the image continuations can measure
    /// again; both are 0 until the first measure.
    /// </summary>
    int _lastWidthMeasureSpec;
    int _lastHeightMeasureSpec;
    /// <summary>
    /// Default Color until TextColor is set; Initialize applies whatever value is held at
    /// construction.
    /// </summary>
    private Color _textColor;
    /// <summary>
    /// Cached strings that SetText and SetDetailsText compare against, so repeated values are
    /// ignored.
    /// </summary>
    private string _text;
    private string _detailText;

    public CalloutDefinitionView(Android.Content.Context context, CalloutDefinition calloutDefinition)
              : base(context)
    {
      CalloutDefinition = calloutDefinition;

      _text = CalloutDefinition.Text;
      _detailText = CalloutDefinition.DetailText;

      Initialize();
    }

    [MemberNotNull(nameof(_title), nameof(_detail))]
    private void Initialize()
    {
      // Square box size for both images, e.g. a scale factor of 2.5 gives Math.Round(100) = 100
      // px.
      int maxImageSize = (int)Math.Round(40 * GeoView.GetScaleFactor());

      bool hasIcon = CalloutDefinition.Icon != null;
      bool hasText = !string.IsNullOrWhiteSpace(_text) || !string.IsNullOrWhiteSpace(_detailText);
      bool hasButton = CalloutDefinition.ButtonImage != null;

      int width = LayoutParams.WrapContent;
      // A NaN or non-positive MaxWidth keeps WrapContent; otherwise it is truncated, so 250.7
      // becomes 250.
      if (!double.IsNaN(CalloutDefinition.MaxWidth) && CalloutDefinition.MaxWidth > 0)
      {
        width = (int)CalloutDefinition.MaxWidth;
      }

      LayoutParameters = new LayoutParams(width, LayoutParams.WrapContent);

      // The icon is added even when Gone so that the content layout's RightOf rule on id 1 still
      // resolves.
      var icon = new ImageView(Context) { Id = 1, Visibility = ViewStates.Gone };
      var iconLayoutParams = new RelativeLayout.LayoutParams(maxImageSize, maxImageSize);
      iconLayoutParams.AddRule(LayoutRules.AlignParentLeft);
      iconLayoutParams.AddRule(LayoutRules.CenterVertical);
      icon.LayoutParameters = iconLayoutParams;

      if (hasIcon)
      {
        icon.Visibility = ViewStates.Visible;
        icon.SetBackgroundColor(Android.Graphics.Color.Transparent);

        // The right padding only separates the icon from content after it; a lone icon gets none.
        if (hasText || hasButton)
        {
          icon.SetPadding(0, 0, ToScaledIntValue(6), 0);
        }

        // The reserved width is capped at the box size. With a box of 100, a 120 px icon and 15 px
        // of padding, the reserved width is 115.
        _iconWidth = (CalloutDefinition.Icon.Width > maxImageSize ? maxImageSize : CalloutDefinition.Icon.Width) + icon.PaddingLeft + icon.PaddingRight;

        // Set the icon.
        CalloutDefinition.Icon.ToImageSourceAsync().ContinueWith((t) =>
        {
          // Runs only if the load ran to completion, so a faulted or cancelled load leaves the
          // icon empty while its width stays reserved.
          icon.SetImageBitmap(t.Result);
          if (CalloutDefinition.Icon.Width > maxImageSize || CalloutDefinition.Icon.Height > maxImageSize)
          {
            icon.SetMaxWidth(maxImageSize);
            icon.SetMaxHeight(maxImageSize);
            icon.SetScaleType(ImageView.ScaleType.CenterInside);
          }
          int iconWidth = (CalloutDefinition.Icon.Width > maxImageSize ? maxImageSize : CalloutDefinition.Icon.Width) + icon.PaddingLeft + icon.PaddingRight;
          // A different width means the text limits set by OnMeasure are stale, so the view
          // measures again with the recorded specs.
          if (iconWidth != _iconWidth)
          {
            _iconWidth = iconWidth;
            Measure(_lastWidthMeasureSpec, _lastHeightMeasureSpec);
          }
        }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
      }
      AddView(icon);

      // Id 2 is the anchor for the button's RightOf rule.
      LinearLayout contentLayout = new LinearLayout(Context) { Id = 2, Orientation = Orientation.Vertical };
      var contentLayoutParams = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
      contentLayoutParams.AddRule(LayoutRules.RightOf, 1);
      contentLayoutParams.AddRule(LayoutRules.CenterVertical);
      contentLayout.LayoutParameters = contentLayoutParams;

      _title = new TextView(Context)
      {
        LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent),
        Text = _text,
        Ellipsize = TextUtils.TruncateAt.End,
        Visibility = string.IsNullOrWhiteSpace(_text) ? ViewStates.Gone : ViewStates.Visible,
      };
      _title.SetTextColor(_textColor);
      _title.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
      _title.Ellipsize = TextUtils.TruncateAt.End;
      _title.SetHorizontallyScrolling(false);
      // The title stays on a single line with an end ellipsis, while the detail below may wrap to
      // at most 5 lines.
      _title.SetSingleLine();
      contentLayout.AddView(_title);

      _detail = new TextView(Context)
      {
        LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent),
        Text = _detailText,
        Visibility = string.IsNullOrWhiteSpace(_detailText) ? ViewStates.Gone : ViewStates.Visible,
      };
      _detail.SetTextColor(_textColor);
      _detail.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
      _detail.Ellipsize = TextUtils.TruncateAt.End;
      _detail.SetHorizontallyScrolling(false);
      _detail.SetMaxLines(5);
      contentLayout.AddView(_detail);

      AddView(contentLayout);

      // Label and callout button.
      if (hasButton)
      {
        var button = new ImageView(Context);
        var buttonLayoutParams = new RelativeLayout.LayoutParams(maxImageSize, maxImageSize);
        buttonLayoutParams.AddRule(LayoutRules.RightOf, 2);
        buttonLayoutParams.AddRule(LayoutRules.CenterVertical);
        button.LayoutParameters = buttonLayoutParams;
        // Left padding is added only when text sits between the icon and the button.
        if (hasText)
        {
          button.SetPadding(ToScaledIntValue(6), 0, 0, 0);
        }

        // Same capping as for the icon: the image width is limited to the box size, then padding
        // is added.
        _buttonWidth = (CalloutDefinition.ButtonImage.Width > maxImageSize ? maxImageSize : CalloutDefinition.ButtonImage.Width) + button.PaddingLeft + button.PaddingRight;

        CalloutDefinition.ButtonImage.ToImageSourceAsync().ContinueWith((t) =>
        {
          button.SetBackgroundColor(Android.Graphics.Color.Transparent);
          button.SetImageBitmap(t.Result);

          if (CalloutDefinition.ButtonImage.Width > maxImageSize || CalloutDefinition.ButtonImage.Height > maxImageSize)
          {
            button.SetMaxWidth(maxImageSize);
            button.SetMaxHeight(maxImageSize);
            button.SetScaleType(ImageView.ScaleType.CenterInside);
          }

          // The click handler is attached only after the image has loaded, and it receives the
          // definition's Tag.
          if (CalloutDefinition.OnButtonClick is Action<object> onClickAction)
          {
            button.Click += (s, e) => onClickAction(CalloutDefinition.Tag);
          }

          int buttonWidth = (CalloutDefinition.ButtonImage.Width > maxImageSize ? maxImageSize : CalloutDefinition.ButtonImage.Width) + button.PaddingLeft + button.PaddingRight;
          if (buttonWidth != _buttonWidth)
          {
            _buttonWidth = buttonWidth;
            Measure(_lastWidthMeasureSpec, _lastHeightMeasureSpec);
          }
        }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        AddView(button);
      }
    }

    private int ToScaledIntValue(double value)
    {
      // Converts a logical value to scaled pixels, e.g. 6 at a factor of 2.5 gives 15.
      return (int)Math.Round(value * GeoView.GetScaleFactor());
    }

    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
      // When measuring, update the maximum width for the detail text.
      int detailMaxWidth = MeasureSpec.GetSize(widthMeasureSpec) - _iconWidth - _buttonWidth - PaddingLeft - PaddingRight;
      // The text limit is what the spec's size leaves after the icon, the button and this view's
      // padding are removed. For example, 400 - 115 - 115 - 0 - 0 = 170.
      _title.SetMaxWidth(detailMaxWidth);
      _detail.SetMaxWidth(detailMaxWidth);
      base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

      // These are stored after the base measure, so later remeasures reuse exactly these
      // constraints.
      _lastWidthMeasureSpec = widthMeasureSpec;
      _lastHeightMeasureSpec = heightMeasureSpec;
    }

    public Color TextColor
    {
      get
      {
        return _textColor;
      }
      set
      {
        _textColor = value;
        _title?.SetTextColor(value);
        _detail?.SetTextColor(value);
      }
    }

    public void SetText(string text)
    {
      // Equal text is a no-op, so the parent is not notified.
      if (text != _text)
      {
        _title.Text = _text = text;
        // Null or whitespace-only text hides the title, but the text is still stored and cached.
        _title.Visibility = string.IsNullOrWhiteSpace(_text) ? ViewStates.Gone : ViewStates.Visible;
        (Parent as Callout)?.CalloutChanged();
      }
    }

    public void SetDetailsText(string text)
    {
      if (text != _detailText)
      {
        _detail.Text = _detailText = text;
        _detail.Visibility = string.IsNullOrWhiteSpace(_detailText) ? ViewStates.Gone : ViewStates.Visible;
        (Parent as Callout)?.CalloutChanged();
      }
    }
  }
}
