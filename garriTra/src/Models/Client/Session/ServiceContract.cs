namespace garriTra.Models.Client.Session.ServiceContract;

public enum ResponseState
{
    Failed,
    Success
}

/// <summary>
/// Answer to the update settings request; only a Success status carries usable settings.
/// </summary>
public record UpdateSettingsResponse(ResponseState Status);
