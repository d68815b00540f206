/*
 * Wraps a single ValidContentResult value, exposed as its Type property.
 */
using System;

namespace garriTra.Models.Content
{
    public class ContentValidModel
    {
        public ValidContentResult Type { get; set; }
    }
}
