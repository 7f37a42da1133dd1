/*
 * Metadata for one file as the service returns it, including its entries and thumbnails.
 */
using System;
using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class MetadataResponse
	{
		/// <summary>
		/// The lists start empty, so a response that omits them leaves empty lists rather than
		/// null.
		/// </summary>
		public MetadataResponse()
		{
			Metadata = new List<MetadataEntry>();
			Thumbnails = new List<Thumbnail>();
		}

		public List<MetadataEntry> Metadata { get; set; }
		public List<Thumbnail> Thumbnails { get; set; }
		public string Id { get; set; }
		public bool IsReady { get; set; }
		public DateTime UploadDateTime { get; set; }
		public long ViewCount { get; set; }
		public Uri ContentUrl { get; set; }
	}
}
