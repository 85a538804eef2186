/*
 * What the shared import pages ask of a dive-computer reader: FileStep probes the chosen file with
 * IsValidFile, and DiveListStep reads its dives with LoadFile (a list of new, unsaved Dive objects).
 */
using System;
using System.Collections;

namespace Selmerix.DiveAssistant.DiveComputer
{
	public interface IDiveFileReader
	{
		bool IsValidFile(string filename);
		ArrayList LoadFile(string filename);
	}
}
