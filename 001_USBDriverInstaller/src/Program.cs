/*
 * Chooses a driver installer from the OS version and bitness, then starts it from the folder
 * prefix passed as the first argument. On an unsupported version, or if anything throws, it prints
 * a message and waits for Enter.
 */
using System;
using System.Diagnostics;

namespace USB_Driver_Installer {
    class Program {
        static void Main(string[] args) {

            try {
                OperatingSystem os = System.Environment.OSVersion;

                Version vs = os.Version;
                // Exam OS-Version
                if (vs.Major == 6 && vs.Minor == 1) {


                    // Exam OS-Arch
                    if (Environment.Is64BitOperatingSystem) {

                        // args[0] is joined to the file name as-is, so it must end with a path
                        // separator.
                        Process.Start(args[0] + "DPInst64.exe");


                    } else
                    {
                        Process.Start(args[0] + "DPInst32.exe");

                    }
                }
                else if (vs.Major > 6 || (vs.Major == 6 & vs.Minor>1)) {

                    // Every version above 6.1 uses the bundled installer instead of the
                    // per-architecture ones.
                    Process.Start(args[0] + "driver-atmel-bundle-7.0.888.exe");
                } else
                {
                    Console.WriteLine("Your operating system is incompatible with the provided drivers.\nPlease install the needed drivers manually.\nPlease press enter.");
                    // Waiting for Enter keeps the console window open so the message can be read.
                    Console.ReadLine();

                }
            } catch {
                // This also catches a missing first argument and a Process.Start failure, such as
                // a missing executable.
                Console.WriteLine("USB driver installation was not successfully.\nPlease try to install the driver manually\nPlease press enter");
                Console.ReadLine();
            }
        }
    }
}
