/*
 * Finish step of the Mares IRIS wizard: the shared finish page, which reports what Step4 imported.
 */
using System;

namespace Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard
{
	public class Step5 : FinishStep
	{
	}
}
