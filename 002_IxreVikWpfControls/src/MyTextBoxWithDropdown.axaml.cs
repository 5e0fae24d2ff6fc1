/*
 * Pairs a text box with a popup list. A borderless icon button placed inside the text box's right
 * edge opens the popup, and opening it preselects the list item whose value equals the current
 * text. Releasing the pointer over the list copies the selected value into the text box and closes
 * the popup. Text changes are re-raised through the control's own TextChanged event.
 */
using System;
using System.Collections;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;

namespace IxreVik.WpfControls;

public partial class MyTextBoxWithDropdown : UserControl
{
	private IBinding _textBinding;

	public IEnumerable ItemsSource
	{
		get { return listbox.ItemsSource; }
		set { listbox.ItemsSource = value; }
	}

	public IBinding SelectedValueBinding
	{
		get { return listbox.SelectedValueBinding; }
		set
		{
			listbox.SelectedValueBinding = value;
			// One binding drives both the selected value and the shown text, so the visible
			// entries are the same strings that Popup_Opened compares with Text.
			listbox.DisplayMemberBinding = value;
		}
	}

	public string Text
	{
		// The null check lets this getter return null before the text box exists; the setter has
		// no such check.
		get { return textbox?.Text; }
		set { textbox.Text = value; }
	}

	public IBinding TextBinding
	{
		get { return _textBinding; }
		set
		{
			_textBinding = value;
			if (_textBinding != null) textbox.Bind(TextBox.TextProperty, _textBinding);
		}
	}

	public TextBox TextBox => textbox;
	public event EventHandler<TextChangedEventArgs> TextChanged;

	public MyTextBoxWithDropdown()
	{
		InitializeComponent(true);
		Initialized += MyTextBoxWithDropdown_Initialized;
		var dropDownButton = new Button
		{
			Content = new PathIcon
			{
				Width = 12,
				Height = 12,
				Background = Brushes.Transparent,
				Data = Geometry.Parse(
					"M1939 486L2029 576L1024 1581L19 576L109 486L1024 1401L1939 486Z"),
			},
			MinWidth = 30,
			HorizontalAlignment = HorizontalAlignment.Stretch,
			VerticalAlignment = VerticalAlignment.Stretch,
			HorizontalContentAlignment = HorizontalAlignment.Center,
			VerticalContentAlignment = VerticalAlignment.Center,
			Margin = new Thickness(0),
			Padding = new Thickness(0),
			Background = Brushes.Transparent,
			BorderThickness = new Thickness(0),
			ClickMode = ClickMode.Release
		};
		textbox.InnerRightContent = dropDownButton;
		dropDownButton.Click += Button_Click;
		popup.Opened += Popup_Opened;
		textbox.TextChanged += Textbox_TextChanged;
		textbox.PointerReleased += Textbox_PointerReleased;
	}

	private void Textbox_PointerReleased(object sender, Avalonia.Input.PointerReleasedEventArgs e)
	{
		textbox.SelectAll();
	}

	private void Textbox_TextChanged(object sender, TextChangedEventArgs e)
	{
		// The inner text box, not this control, is passed on as the sender.
		TextChanged?.Invoke(sender, e);
	}

	private void Popup_Opened(object sender, EventArgs e)
	{
		listbox.SelectedValue = Text;
	}

	private void MyTextBoxWithDropdown_Initialized(object sender, EventArgs e)
	{
		// Attached here, on Initialized, instead of in the constructor with the other handlers.
		listbox.PointerReleased += Listbox_PointerReleased;
	}

	private void Listbox_PointerReleased(object sender, Avalonia.Input.PointerReleasedEventArgs e)
	{
		// With no selection this sets the text to null.
		textbox.Text = listbox.SelectedValue?.ToString();
		popup.Close();
	}

	private void Button_Click(object sender, RoutedEventArgs e)
	{
		// Only a minimum is set, so the popup can still grow wider than the text box for long
		// items.
		popup.MinWidth = textbox.Bounds.Width;
		popup.Open();
	}
}
