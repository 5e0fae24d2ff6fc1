/*
 * Three possible outcomes of a content dialog: none, primary or secondary.
 */
namespace IxreVik.WpfControls
{
    public enum ContentDialogResult
    {
        None,
        Primary,
        Secondary
    }
}
