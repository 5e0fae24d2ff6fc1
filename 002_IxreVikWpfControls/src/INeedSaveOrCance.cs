namespace IxreVik.WpfControls;

/// <summary>
/// Marks an overlay page that asks to save or cancel before it is left, so
/// MainViewHelper.OnBackPressed does not close it.
/// </summary>
public interface INeedSaveOrCance
{
}
