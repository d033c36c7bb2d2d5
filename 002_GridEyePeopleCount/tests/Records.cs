using System;
using System.Collections.Generic;
using Xunit;

// WinForms and GDI+ under Mono are not run from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GridEye.Tests
{
    /// <summary>
    /// Sensor records made in the tests: "***", 2 thermistor bytes, 64 pixels of 2 bytes, low
    /// byte first, in 0.25 degree C steps.
    /// </summary>
    static class Records
    {
        public const double Background = 22.0;

        public static byte[] Frame(Func<int, int, double> temperatureAt)
        {
            byte[] record = new byte[133];
            record[0] = record[1] = record[2] = (byte)'*';
            record[3] = 0x70; // thermistor, 28 degrees C in 1/16 steps
            record[4] = 0x01;
            for (int y = 0; y < 8; y++)
            {
                for (int x = 0; x < 8; x++)
                {
                    int quarters = (int)Math.Round(temperatureAt(x, y) * 4) & 0xFFF;
                    record[5 + (x + y * 8) * 2] = (byte)quarters;
                    record[6 + (x + y * 8) * 2] = (byte)(quarters >> 8);
                }
            }
            return record;
        }

        public static byte[] Empty()
        {
            return Frame((x, y) => Background);
        }

        /// <summary>
        /// Seen from above: a round spot 4 degrees warmer at (cx, cy), in sensor pixels.
        /// </summary>
        public static byte[] TopViewPerson(double cx, double cy)
        {
            return Frame((x, y) => Background + 4 * Math.Exp(-((x - cx) * (x - cx) + (y - cy) * (y - cy)) / 1.2));
        }

        /// <summary>
        /// Seen from the side: an upright stripe 4 degrees warmer at column cx through rows 1 to 6.
        /// </summary>
        public static byte[] SideViewPerson(double cx, double cy)
        {
            return Frame((x, y) => Background + (y >= 1 && y <= 6 ? 4 * Math.Exp(-(x - cx) * (x - cx) / 0.8) : 0));
        }

        /// <summary>
        /// Empty frames, then a person walking along row 3.5 from column 'from' to column 'to' a
        /// quarter pixel a frame, then empty frames again.
        /// </summary>
        public static IEnumerable<byte[]> Walk(Func<double, double, byte[]> person, double from, double to)
        {
            for (int i = 0; i < 10; i++)
                yield return Empty();
            double step = from < to ? 0.25 : -0.25;
            for (double x = from; step > 0 ? x <= to : x >= to; x += step)
                yield return person(x, 3.5);
            for (int i = 0; i < 15; i++)
                yield return Empty();
        }
    }
}
