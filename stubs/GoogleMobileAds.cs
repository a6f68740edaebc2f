// Stand-in for the ad service (GoogleMobileAds.Api): an ad loads at once, and each ad shown is
// recorded by its unit id.
using System.Collections.Generic;

namespace GoogleMobileAds.Api {

	public class AdRequest {

		public class Builder {

			public AdRequest Build () {
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd {

		public static List<string> shown = new List<string>();
		private string unitId;
		private bool loaded;

		public InterstitialAd (string unitId) {
			this.unitId = unitId;
		}

		public void LoadAd (AdRequest request) {
			loaded = true;
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			shown.Add(unitId);
		}

		public void Destroy () {
			loaded = false;
		}
	}
}
