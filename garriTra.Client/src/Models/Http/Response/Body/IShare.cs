/*
 * Share payload: one URL, lists of titles, descriptions and image URLs, and the share items to
 * offer.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
	public interface IShare
	{
		string Url { get; }

		IEnumerable<string> Titles { get; }

		IEnumerable<string> Descriptions { get; }

		IEnumerable<string> ImageUrls { get; }

		IEnumerable<IShareItem> Items { get; }
	}
}
