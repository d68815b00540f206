/// <summary>
/// Two color roles, Primary and Secondary, valued 0 and 1 by default.
/// </summary>
internal enum ColorRole
{
    Primary,

    Secondary
}
