// Stands in for Fluent.Ribbon: the spinner, a number field with up and down buttons.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Fluent.Converters;

namespace Fluent;

/// <summary>
/// A number field with up and down buttons. Its text is the value written through
/// <see cref="TextToValueConverter"/> with <see cref="Format"/>; text typed in is read back through it.
/// </summary>
[TemplatePart(Name = "PART_Up", Type = typeof(ButtonBase))]
[TemplatePart(Name = "PART_Down", Type = typeof(ButtonBase))]
public class Spinner : RangeBase
{
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
        nameof(Header), typeof(object), typeof(Spinner));

    public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
        nameof(Format), typeof(string), typeof(Spinner), new PropertyMetadata("F1", (d, e) => ((Spinner)d).ShowValue()));

    public static readonly DependencyProperty TextToValueConverterProperty = DependencyProperty.Register(
        nameof(TextToValueConverter), typeof(IValueConverter), typeof(Spinner),
        new PropertyMetadata(SpinnerTextToValueConverter.DefaultInstance, (d, e) => ((Spinner)d).ShowValue()));

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text), typeof(string), typeof(Spinner),
        new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Spinner)d).ReadText()));

    ButtonBase? up, down;
    bool showing;

    static Spinner()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(typeof(Spinner)));
        MaximumProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(double.MaxValue));
        SmallChangeProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(1d));
    }

    public Spinner()
    {
        ShowValue();
    }

    public object? Header
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public string Format
    {
        get => (string)GetValue(FormatProperty);
        set => SetValue(FormatProperty, value);
    }

    public IValueConverter TextToValueConverter
    {
        get => (IValueConverter)GetValue(TextToValueConverterProperty);
        set => SetValue(TextToValueConverterProperty, value);
    }

    /// <summary>The value as the field shows it.</summary>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public override void OnApplyTemplate()
    {
        if (up != null)
            up.Click -= Up_Click;
        if (down != null)
            down.Click -= Down_Click;
        base.OnApplyTemplate();
        up = GetTemplateChild("PART_Up") as ButtonBase;
        down = GetTemplateChild("PART_Down") as ButtonBase;
        if (up != null)
            up.Click += Up_Click;
        if (down != null)
            down.Click += Down_Click;
    }

    /// <summary>
    /// The up and down buttons step Value by RangeBase's SmallChange (1 by default here); the
    /// Fluent.Ribbon Spinner steps by its own Increment property, which this stub does not have.
    /// </summary>
    void Up_Click(object sender, RoutedEventArgs e) => Value += SmallChange;

    void Down_Click(object sender, RoutedEventArgs e) => Value -= SmallChange;

    protected override void OnValueChanged(double oldValue, double newValue)
    {
        base.OnValueChanged(oldValue, newValue);
        ShowValue();
    }

    void ShowValue()
    {
        showing = true;
        SetCurrentValue(TextProperty, (string)TextToValueConverter.ConvertBack(Value, typeof(string), Format, CultureInfo.CurrentCulture));
        showing = false;
    }

    void ReadText()
    {
        if (showing)
            return;
        Value = (double)TextToValueConverter.Convert(Text, typeof(double), Tuple.Create(Format, Value), CultureInfo.CurrentCulture);
        // the field shows the value it came to, also where the text named none or one out of range
        ShowValue();
    }
}
