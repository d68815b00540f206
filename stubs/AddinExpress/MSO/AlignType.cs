// Stand-in for AddinExpress.MSO.2005 (Add-in Express): the AlignType enum.
namespace AddinExpress.MSO
{
    /// <summary>
    /// An alignment kind of Add-in Express. The tree only names the type (in a using alias) and
    /// none of its values, so none are declared here.
    /// </summary>
    public enum AlignType
    {
    }
}
