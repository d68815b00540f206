/*
 * Sends a presentation's rating data to the server: an extension method on IClient packs file
 * times, revision number, editing time, presentation details and the per-check results into one
 * model and posts it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;

namespace garriTra.Plugins.PresentationRating.Helpers;

public static class ClientHelper
{
    public static async Task TrackRatingData(this IClient client, DateTime createdTime, DateTime modifiedTime, string revisionNumber, int totalEditingTime, PresentationInformation presentationInformation, Dictionary<string, bool> ratingDetail, CancellationToken token)
    {
        RatingDataTrackModel model = new RatingDataTrackModel(createdTime, modifiedTime, revisionNumber, totalEditingTime, presentationInformation, ratingDetail);
        // The parsed response is discarded; callers only await completion.
        _ = await client.Request<Response<object>>(HttpMethod.Post, "api/Profile/AddPresentationRatingData", model, token);
    }
}
