/*
 * Upload limit read from JSON, made of a fixed description and a numeric size.
 */
using Newtonsoft.Json;
using System;
using garriTra.Models.Session.Content;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UploadLimitModel : IUploadLimit
    {
        
        private readonly String _description;

        /// <summary>
        /// Unlike the description, size can be changed after construction through the Size setter,
        /// and no range check is applied.
        /// </summary>
        private double _size;

        [JsonConstructor]
        public UploadLimitModel(String description, double size)
        {
            this._description = description;
            this.Size = size;
        }

        public string Description => this._description;

        public double Size
        {
            get => this._size;
            set => this._size = value;
        }

    }

}
