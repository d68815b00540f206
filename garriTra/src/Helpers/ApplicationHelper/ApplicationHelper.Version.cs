namespace garriTra.Helpers.ApplicationHelper
{
    /// <summary>
    /// 软件版本枚举
    /// </summary>
    public enum Version
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 00,

        /// <summary>
        /// PowerPoint 2003
        /// </summary>
        PowerPoint2003 = 10,

        /// <summary>
        /// WPS
        /// </summary>
        Wps = 11,

        /// <summary>
        /// PowerPoint 2007
        /// </summary>
        PowerPoint2007 = 12,

        /// <summary>
        /// PowerPoint 2010
        /// </summary>
        PowerPoint2010 = 14,

        /// <summary>
        /// PowerPoint 2013
        /// </summary>
        PowerPoint2013 = 15,

        /// <summary>
        /// PowerPoint 2016
        /// </summary>
        PowerPoint2016 = 16
    }
}
