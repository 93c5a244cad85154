namespace Bridezo.Windows.Styles
{
    /// <summary>
    /// The dictionary that pages in the phone's own look start from.
    /// </summary>
    public class MetroStyles : StyleDictionary
    {
    }
}
