/*
 * Builds a ContentDialog that shows a message above one text box and keeps the typed text in the
 * `ResultString` styled property through a two-way binding to the dialog itself. Callers pass the
 * message, title, default text and options, then show it like any ContentDialog. On load, all the
 * text is selected and the box takes focus. A nonzero password char masks input and turns off the
 * input method. In single-line mode, Enter acts as the primary button.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia;



namespace IxreVik.WpfControls
{
    public class MyInputDialog : ContentDialog
    {
        TextBox textBox;

        public MyInputDialog(string message, string title = "", string defaultResult = "", bool allowMultiLines = false,
                char passwordChar = '\0', IBrush? brush = null)
            : base() 
        {
            // Makes the dialog its own data source, so the text box binding below resolves
            // `ResultString` on this instance.
            DataContext = this;

            StackPanel panel = new StackPanel();
            Content = panel;

            TextBlock block = new TextBlock();
            block.Margin = new Thickness(0, 10);
            block.Text = message;
            if (brush != null)
            {
                block.Foreground = brush;
            }
            panel.Children.Add(block);

            textBox = new TextBox();
            textBox.PasswordChar = passwordChar;
            textBox.Text = ResultString;
            textBox.TabIndex = 0;
            textBox.MinWidth = 200;
            textBox.AcceptsReturn = false;
            textBox.Bind(TextBox.TextProperty, new Avalonia.Data.Binding { Path = nameof(ResultString), Mode = Avalonia.Data.BindingMode.TwoWay });
            panel.Children.Add(textBox);
            if (passwordChar != '\0')
            {
                InputMethod.SetIsInputMethodEnabled(textBox, false);
            }

            Message = message;
            Title = title;
            // Assigned after the binding exists, so the default text reaches the text box through
            // it. The earlier direct `Text` assignment only saw the unset null value.
            ResultString = defaultResult;

            if (allowMultiLines == true)
            {
                textBox.TextWrapping = TextWrapping.Wrap;
                textBox.AcceptsReturn = true;
            }
            else
            {
                textBox.AcceptsReturn = false;
                //当按Enter键时相当于按了“确定”按钮。
                textBox.KeyDown += (object s, KeyEventArgs e) =>
                {
                    if (e.Key == Key.Enter)
                    {
                        OnPrimaryButtonClick();
                    }
                };
            }

            PrimaryButtonText = "确定";
            CloseButtonText = "取消";

            Loaded += MyInputDialog_Loaded;
        }

        private void MyInputDialog_Loaded(object? sender, RoutedEventArgs e)
        {
            textBox.SelectionStart = 0;
            // When `Text` is null, the selection end falls back to 0.
            textBox.SelectionEnd = textBox.Text?.Length ?? 0;
            textBox.Focus();
        }

        public string Message { get;private set; }

        public static readonly StyledProperty<string> ResultStringProperty=
            AvaloniaProperty.Register<MyInputDialog,string>(nameof(ResultString), defaultValue: null);

        public string ResultString
        {
            get { return GetValue(ResultStringProperty); }
            set { SetValue(ResultStringProperty, value); }
        }
    }
}
