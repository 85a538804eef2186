/*
 * Import step of the Mares IRIS wizard: the shared import page with the metric unit (IRIS values
 * are metric), taking the ticked dives and the "Import Locations" choice from this wizard's own
 * Step3.
 */
using System;
using System.Collections;

namespace Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard
{
	public class Step4 : ImportStep
	{
		public Step4() : base("metric")
		{
		}

		protected override ArrayList SelectedDives
		{
			get
			{
				return (base.Wizard.GetStep("Step3") as Step3).SelectedDives;
			}
		}

		protected override bool ImportLocations
		{
			get
			{
				return (base.Wizard.GetStep("Step3") as Step3).ImportLocations;
			}
		}
	}
}
