/*
 * Pairs a problem count with a localized description. A factory builds a lookup of these results
 * keyed by count.
 */
using System.Collections.Generic;
using System.Linq;
using garriTra.Plugins.PresentationRating.Properties;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class RatingResult
    {
        private readonly string _description;
        private readonly int _problemCount;

        public RatingResult(int problemCount, string description)
        {
            _description = description;
            _problemCount = problemCount;
        }

        public int ProblemCount => _problemCount;

        public string Description => _description;

        public static Dictionary<int, RatingResult> CreateRatingResults(int count)
        {
            // For count 3 the keys are 0, 1 and 2, each with a description from a key such as
            // PresentationRating_1_Description. A count of 0 gives an empty dictionary, and a
            // negative count makes Enumerable.Range throw.
            return Enumerable.Range(0, count)
                .Select(index => new RatingResult(index,
                    Resources.ResourceManager.GetString($"PresentationRating_{index}_Description")))
                .ToDictionary(result => result.ProblemCount);
        }
    }
}
