/*
 * Pure nitrox formulas in metric and imperial units, taking the oxygen fraction as a percentage
 * and assuming 10 m or 33 ft of seawater per atmosphere.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for Nitrox.
	/// </summary>
	public class Nitrox
	{
		public Nitrox() {}

		/// <summary>
		/// This method will calculate the max metric depth for a given PPO2.
		/// </summary>
		/// <param name="PPO2">current ppo2</param>
		/// <param name="FO2">current fo2 %</param>
		public static double CalcMetricDepth(double PPO2, double FO2)
		{
			// Example: PPO2 1.4 with 32% gives (1.4 / 0.32 − 1) × 10 = 33.75 m. An FO2 of 0
			// divides by zero and yields infinity rather than throwing.
			return (PPO2 / (FO2 / 100) - 1) * 10;
		}
		
		/// <summary>
		/// This method will calculate the max imperial depth for a given PPO2.
		/// </summary>
		public static double CalcImperialDepth(double PPO2, double FO2)
		{
			return (PPO2 / (FO2 / 100) - 1) * 33;
		}

		/// <summary>
		/// This method will determine the O2 level at a given depth (m) for a given
		/// PPO2.
		/// </summary>
		/// <param name="depth">current depth</param>
		/// <param name="PPO2">current ppo2</param>
		public static double CalcMetricO2(double depth, double PPO2)
		{
			// Example: 30 m at PPO2 1.4 gives 140 / 4 = 35 percent oxygen.
			return 100 * PPO2 / ( (depth / 10) + 1);
		}

		/// <summary>
		/// This method will determine the O2 level at a given depth (ft) for a given
		/// PPO2.
		/// </summary>
		public static double CalcImperialO2(double depth, double PPO2)
		{
			return 100 * PPO2 / ( ( (depth + 33 ) / 33 ) );
		}
		
		/// <summary>
		/// This method will calculate the meters EAD for a given FO2 and depth.
		/// </summary>
		public static double CalcMetricEAD(double FO2, double depth)
		{
			// 0.79 is the nitrogen fraction of air. For example, 32% at 30 m gives 0.68 × 40 /
			// 0.79 − 10 ≈ 24.4 m.
			return ( 1 - (FO2 / 100) ) * (depth + 10) / 0.79 - 10;
		}
		
		/// <summary>
		/// This method will calculate the feet EAD for a given FO2 and depth.
		/// </summary>
		public static double CalcImperialEAD(double FO2, double depth)
		{
			return ( 1 - (FO2 / 100) ) * (depth + 33) / 0.79 - 33;
		}
	}
}
