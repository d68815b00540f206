namespace garriTra.Plugins.DesignTools;

/// <summary>
/// Marks a tool of the DesignTools web bridge; <see cref="Native"/> builds every class that
/// implements it and registers it under its type name.
/// </summary>
public interface INativeDesignTools
{
}
