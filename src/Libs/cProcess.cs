namespace MainProject.Libs
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Starts other programs: viewers for the results and Tesseract for the OCR.
    /// </summary>
    public static class cProcess
    {
        /// <summary>
        /// How long AsyncRun waits for a launcher to end, in ms.
        /// </summary>
        private const int LauncherTimeout = 10000;

        public static bool IsRunning(string name)
        {
            return Process.GetProcessesByName(name).Length > 0;
        }

        /// <summary>
        /// Starts a program, or with useShellExecute a document, and waits up to wait ms; a
        /// negative wait returns at once.
        /// </summary>
        public static void Run(string file, string arguments, int wait, bool hidden, bool useShellExecute)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments) { UseShellExecute = useShellExecute, CreateNoWindow = hidden };
            if (hidden) info.WindowStyle = ProcessWindowStyle.Hidden;
            using (Process process = Process.Start(info))
            {
                if (process != null && wait >= 0) process.WaitForExit(wait);
            }
        }

        /// <summary>
        /// Runs a launcher such as "cmd /c start /unix VIEWER FILE": true only when it started and
        /// ended with exit code 0, so that the caller can try the next viewer.
        /// </summary>
        public static bool AsyncRun(string file, string arguments, bool hidden)
        {
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, CreateNoWindow = hidden }))
                {
                    return process.WaitForExit(LauncherTimeout) && process.ExitCode == 0;
                }
            }
            catch (Win32Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes input to the program's standard input and returns all of its standard output,
        /// read meanwhile so that a large output cannot block it.
        /// </summary>
        public static string RunGetOutput(string file, string arguments, ref byte[] input)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            using (Process process = Process.Start(info))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.BaseStream.Write(input, 0, input.Length);
                process.StandardInput.Close();
                process.WaitForExit();
                return output.Result;
            }
        }
    }
}
