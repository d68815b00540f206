namespace garriTra.Models.Content
{
    /// <summary>
    /// 资源权限：Valid 可用，Locked 锁定，Designated 仅指定用户可用.
    /// </summary>
    public enum ContentPermission
    {
        Valid,
        Locked,
        Designated
    }
}
