/*
 * Returns true only when exactly one running process has the name given to the constructor; zero
 * matches and two or more matches both give false.
 */
using System.Diagnostics;
using System.ComponentModel;

namespace InstConLib.InstConLib
{
    public class InstanceControl : Component
    {
        string stProcName = null;

        public InstanceControl(string ProcName)
        {
            stProcName = ProcName;
        }

        public bool IsAnyInstanceExist()
        {
            Process[] plProcessList = Process.GetProcessesByName(stProcName);
            if (plProcessList.Length != 1)
            {
                return false;
            }
            return true;
        }
    }
}
