namespace garriTra.Client.Models
{
    /// <summary>
    /// The phone area codes the phone dialogs offer; each member's value is its dialling code.
    /// </summary>
    public enum AreaCode
    {
        China = 86,
        Taiwan = 886,
        HongKong = 852,
        Macau = 853,
        Canada = 1
    }
}
