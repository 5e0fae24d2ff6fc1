/*
 * A user control that pairs a label with a text box and can bind the box's text to a data path.
 * LblText is a styled property, while Text and IsReadOnly pass straight through to the named text
 * box. When the control loads, it collapses an empty label, binds the box through MyConverter
 * using DataPath and BindingMode, and then applies DefaultText. The Hql properties, CanEmpty,
 * AddOneDay and DaysOffset are only stored here.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using System;
using Avalonia;
using Avalonia.Data.Converters;

namespace IxreVik.WpfControls;

public partial class LabeledDataItem: UserControl
{
    
    /// <summary>
    /// The label text defaults to an empty string rather than null.
    /// </summary>
    public static readonly StyledProperty<string> LblTextProperty = AvaloniaProperty.Register<LabeledDataItem, string>(
        nameof(LblText), "");

   
    
    public LabeledDataItem()
    {
        InitializeComponent();
    }
    public BindingMode BindingMode { get; set; }

    public string HqlParameterType
    {
        get;
        set;
    }

    public string HqlExpression
    {
        get;
        set;
    }

    public string HqlParameterName
    {
        get;
        set;
    }

    public string HqlParameterFormat
    {
        get;
        set;
    }

    private bool _allowMultiline = false;
    private bool canEmpty = true;

    public bool CanEmpty
    {
        get { return canEmpty; }
        set { canEmpty = value; }
    }
    
    /// <summary>
    /// FindControl runs again on every access, so TbValue, IsReadOnly, Text and AllowMultiline all
    /// depend on InitializeComponent having already built the named controls.
    /// </summary>
    public TextBox TbValue => this.FindControl<TextBox>("tbValue");
    
    public Label Lbl => this.FindControl<Label>("lbl");


    public bool IsReadOnly
    {
        get
        {
            return this.TbValue.IsReadOnly;
        }
        set
        {
            this.TbValue.IsReadOnly = value;
        }
        
    }
    public string LblText
    {
        get { return GetValue(LblTextProperty); }
        set { SetValue(LblTextProperty, value); }
    }


    public string Text
    {
        get { return TbValue.Text; }
        set { TbValue.Text = value; }
    }

    /// <summary>
    /// True makes the box wrap long text and take Enter as a new line; false returns it to a single
    /// line that does not wrap.
    /// </summary>
    public bool AllowMultiline
    {
        get { return _allowMultiline; }
        set
        {
            _allowMultiline = value;
            if (_allowMultiline)
            {
                TbValue.TextWrapping = Avalonia.Media.TextWrapping.Wrap;
                TbValue.AcceptsReturn = true;
            }
            else
            {
                TbValue.TextWrapping = Avalonia.Media.TextWrapping.NoWrap;
                TbValue.AcceptsReturn = false;
            }
        }

    }

    public string DefaultText { get; set; }

    public string DataPath
    {
        get;
        set;
    }

public bool AddOneDay {
        get;
        set;
        } = false;  
    public int DaysOffset { get; set; } = 0;


    private void UserControl_Initialized(object? sender, EventArgs e)
    {

    }

    

    /// <summary>
    /// If the label's content is null or turns into an empty string, the label's width, minimum
    /// width and margin are set to zero so that the text box gets the whole row.
    /// </summary>
    private void UserControl_Loaded(object? sender, RoutedEventArgs e)
    {
       
        if (Lbl.Content == null || string.IsNullOrEmpty(Lbl.Content.ToString()))
        {
            Lbl.Width = 0;
            Lbl.MinWidth = 0;
            Lbl.Margin = new Avalonia.Thickness(0, 0, 0, 0);
        }

        // The binding is attached before DefaultText is applied, so DefaultText fills the box only
        // where the bound value left it empty.
        SetControlBinding();

        if (DefaultText != null && string.IsNullOrEmpty(TbValue.Text))
        {
            TbValue.Text = DefaultText;
        }
    }

    /// <summary>
    /// A binding is made only when DataPath is not empty. The path is resolved against the
    /// DataContext, and every value passes through MyConverter in the chosen BindingMode.
    /// </summary>
    private void SetControlBinding()
    {
        if (!string.IsNullOrEmpty(DataPath))
        {
            Avalonia.Data.Binding binding = new Avalonia.Data.Binding(DataPath);
            binding.Mode = BindingMode;
            binding.Converter = new MyConverter();
            this.TbValue.Bind(TextBox.TextProperty, binding);
        }
    }
}
