/*
 * Builds a RatingDataTrackModel from the presentation's timestamps, revision number, editing time,
 * presentation information and per-check outcomes. It posts the model through the client to the
 * rating tracking endpoint and returns the response's success flag.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using garriTra.Plugins.PresentationRating.Model;
using garriTra.Models.Session;
using System.Threading.Tasks;

namespace garriTra.Plugins.PresentationRating.Helpers
{
    public static class ClientHelper
    {
        public static async Task<bool> TrackRatingData(this IClient client,
            DateTime createdTime,
            DateTime modifiedTime,
            string revisionNumber,
            int totalEditingTime,
            PresentationInformation presentationInformation,
            Dictionary<string, bool> ratingDetail,
            CancellationToken token)
        {
            var ratingDataTrackModel = new RatingDataTrackModel(createdTime, modifiedTime, revisionNumber,
                totalEditingTime,
                presentationInformation, ratingDetail);
            // The caller's token is passed into the request so it can be cancelled. Only
            // IsSuccessful is read from the response, whose payload type is object.
            var response =
                await client.Request<Response<object>>(HttpMethod.Post, "/presentation/rating/track",
                    ratingDataTrackModel, token);
            return response.IsSuccessful;
        }
    }
}
