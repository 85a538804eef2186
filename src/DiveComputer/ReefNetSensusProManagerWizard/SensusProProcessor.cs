/*
 * Reads a Sensus Pro download file and turns each dive record in it into a Dive owned by the
 * current diver, with a depth profile. The file holds the 10-byte handshake packet the device
 * sends when woken (its clock, in seconds, at offset 6), the PC clock at that moment (seconds since
 * 1 January 1970 UTC) and the 56,320-byte memory image; README.md gives the layout. A dive record
 * starts with four zero bytes, the sample interval in seconds and the device clock at the start of
 * the dive, followed by 16-bit samples up to 0xFFFF: absolute pressure in feet of sea water in the
 * low 9 bits, temperature in degrees Fahrenheit in the high 7 bits. A dive starts at the PC clock
 * less the time the device clock ran since the dive began. Values are kept in the file's own units,
 * feet and degrees Fahrenheit, so the import step stores the dives as imperial. Dive and
 * profile-point IDs come from shared counters in formMain.dives and Profile, so every load uses up
 * new IDs.
 */
using System;
using System.Collections;
using System.IO;

namespace Selmerix.DiveAssistant.DiveComputer.ReefNetSensusProManagerWizard
{

	/// <summary>
	/// Holds no state; each call reads the whole file again, so the wizard's pages share one
	/// instance.
	/// </summary>
	public class SensusProProcessor : IDiveFileReader
	{
		// Handshake packet (10 bytes) and PC clock (4 bytes) come before the memory image.
		private const int FileHeaderSize = 14;
		private const int MemorySize = 56320;
		// An absolute pressure of one atmosphere, in feet of sea water: the surface.
		private const int SurfacePressure = 33;

		public SensusProProcessor()
		{

		}

		public bool IsValidFile(string filename)
		{
			try
			{
				// A download file has one fixed size and holds at least one whole dive record;
				// a record without its end marker makes FindDives throw.
				byte[] data = File.ReadAllBytes(filename);
				return data.Length == FileHeaderSize + MemorySize && FindDives(data).Count > 0;
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message, "SensusProProcessor", "IsValidFile");
				return false;
			}
		}

		/***
		 * LoadFile: This method will load the specified file and return an array with dives
		 */
		public ArrayList LoadFile(string filename)
		{
			// Resolved once before reading, so every imported dive belongs to the diver currently
			// selected in the main form.
			Diver activeDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
			ArrayList dives = new ArrayList();

			try
			{
				byte[] data = File.ReadAllBytes(filename);
				long deviceClock = BitConverter.ToUInt32(data, 6);
				long pcClock = BitConverter.ToUInt32(data, 10);
				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

				foreach (int start in FindDives(data))
				{
					Dive dive = new Dive(-1, activeDiver.ID);
					// The real ID must be assigned before the profile is read, because every
					// profile point copies dive.ID as its DiveId.
					dive.ProvideNewID(formMain.dives.getNextDiveId());

					int interval = BitConverter.ToUInt16(data, start + 4);
					long timestamp = BitConverter.ToUInt32(data, start + 6);
					DateTime dt = epoch.AddSeconds(pcClock - (deviceClock - timestamp)).ToLocalTime();

					int count = 0;
					int time = 0;
					int maxPressure = 0;
					int firstTemperature = 0;
					int minTemperature = int.MaxValue;
					for (int offset = start + 10; BitConverter.ToUInt16(data, offset) != 0xFFFF; offset += 2)
					{
						int sample = BitConverter.ToUInt16(data, offset);
						int pressure = sample & 0x01FF;
						int temperature = sample >> 9;
						// Each sample is taken one interval after the previous one, the first one
						// interval after the start.
						count++;
						time = count * interval;
						if (count == 1) firstTemperature = temperature;
						if (pressure > maxPressure) maxPressure = pressure;
						if (temperature < minTemperature) minTemperature = temperature;

						ProfilePoint point = new ProfilePoint();
						point.ID = Profile.getNextId();
						point.DiveId = dive.ID;
						point.Time = time;
						point.Depth = pressure - SurfacePressure;
						point.LastUpdated = DateTime.Now;
						dive.profile.Add(point);
					}

					// A 09:05 start gives TimeInHours "9" and TimeInMinutes "5", as the other
					// imports store them.
					dive.DiveDate = dt.Date;
					dive.TimeInHours = dt.Hour.ToString();
					dive.TimeInMinutes = dt.Minute.ToString();
					DateTime end = dt.AddSeconds(time);
					dive.TimeOutHours = end.Hour.ToString();
					dive.TimeOutMinutes = end.Minute.ToString();

					// The dive time in whole minutes, rounded, fills the bottom time, ABT and TBT.
					int minutes = (time + 30) / 60;
					dive.TimeBottomHours = (minutes / 60).ToString();
					dive.TimeBottomMinutes = (minutes % 60).ToString();
					dive.ABT = minutes.ToString();
					dive.TBT = minutes.ToString();

					dive.Depth = (maxPressure - SurfacePressure).ToString();
					dive.Location = "";
					if (count > 0)
					{
						dive.TemperatureSurface = firstTemperature.ToString();
						dive.TemperatureBottom = minTemperature.ToString();
					}
					dive.LastUpdated = DateTime.Now;

					dives.Add(dive);
				}
			}
			catch (Exception e)
			{
				// Any failure stops reading; dives added before it are still returned.
				Log.LogEntry(e.Message, "SensusProProcessor", "LoadFile");
			}

			return dives;
		}

		/// <summary>
		/// Offsets of the dive records in the memory image, in file order. A record starts at four
		/// zero bytes and runs, after its 10-byte head, in 2-byte samples up to 0xFFFF; the search
		/// goes on after that end marker. A record whose end marker is missing throws.
		/// </summary>
		private ArrayList FindDives(byte[] data)
		{
			ArrayList starts = new ArrayList();
			int offset = FileHeaderSize;
			while (offset + 10 <= data.Length)
			{
				if (data[offset] == 0 && data[offset + 1] == 0 && data[offset + 2] == 0 && data[offset + 3] == 0)
				{
					starts.Add(offset);
					offset += 10;
					while (BitConverter.ToUInt16(data, offset) != 0xFFFF) offset += 2;
					offset += 2;
				}
				else offset++;
			}
			return starts;
		}
	}
}
