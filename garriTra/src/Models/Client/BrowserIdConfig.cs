/*
 * Record wrapping a single string Id, with value-based equality.
 */
namespace garriTra.Models.Client;

public record BrowserIdConfig(string Id)
{ }
