/*
 * A list of product keys; the parser in ActivationKeyApi leaves ObsaDexId unset.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class UserKeys : List<ProductKey>
	{
		public string ObsaDexId { get; set; }
	}
}
