/*
 * A debug tool that grants sparks. It loads the SparkData assets under the "SparkData" key, offers
 * them by sortOrder plus an "All" entry, then asks for an amount and adds it to the chosen spark,
 * or to each loaded spark.
 */
using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Galnefen;

namespace BeastBreaker.UI {
	public class GainSparks : DebugTool {
		public override string name => "Gain Sparks";
		public override bool isToggle => false;

		public GainSparks(DebugToolViewController viewController) : base(viewController) { }

		public override void Execute() {
			this.ChooseSpark();
		}
		
		private async void ChooseSpark() {
			var allSparks = await Addressables.LoadAssetsAsync<SparkData>("SparkData", null).Task;
			var choices = allSparks.OrderBy(x => x.sortOrder).ToList();
			// The null entry is appended last and labelled "All"; with 3 sparks, choice 3 means
			// All.
			choices.Add(null);

			this.viewController.ShowChoicePopup(choices.Select(x => x != null ? x.name : "All").ToArray()).Then(async choice => {
				// The popup's choice index maps straight into choices.
				var spark = choices[choice];

				this.viewController.ShowValuePopup().Then(amount => {
					if (spark != null) {
						GlobalGameData.I.avatarData.sparkData.ModifySparkCount(spark, amount);
						Debug.Log($"<color=yellow>Gain {amount} {spark.name} sparks</color>");
					} else {
						// "All" goes through the sparks in load order, not sortOrder.
						foreach (var s in allSparks) {
							GlobalGameData.I.avatarData.sparkData.ModifySparkCount(s, amount);
							Debug.Log($"<color=yellow>Gain {amount} {s.name} sparks</color>");
						}
					}
				});
			});
		}
	}
}
