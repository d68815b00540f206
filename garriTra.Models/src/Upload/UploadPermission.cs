namespace garriTra.Models.Upload
{
    /// <summary>
    /// 上传权限.
    /// </summary>
    public enum UploadPermission
    {
        NoPermission,
        Free,
        HasSpace,
        Unlimited,
        Locked,
        Expired
    }
}
