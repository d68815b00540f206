using System.Collections.Generic;
using System.Linq;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class RatingResult
    {
        private readonly int _problemCount;
        private readonly string _description;

        public RatingResult(int problemCount, string description)
        {
            _description = description;
            _problemCount = problemCount;
        }

        public int ProblemCount => _problemCount;

        public string Description => _description;

        /// <summary>
        /// Keys run from 0 to count - 1, one entry per problem count; each description is the key
        /// of its count, PresentationRating_0_Description, PresentationRating_1_Description and so on.
        /// </summary>
        public static Dictionary<int, RatingResult> CreateRatingResults(int count)
        {
            // ToDictionary throws on duplicate keys, but Range never yields duplicates; a count
            // below zero makes Range throw.
            return Enumerable.Range(0, count).Select(index => new RatingResult(index, $"PresentationRating_{index}_Description")).ToDictionary(result => result.ProblemCount);
        }
    }
}
