/*
 * Computes a plant checksum string from the number of non-system zones plus the number of steps,
 * summed over every sequence in every hardware zone. Only that total is hashed, so a change that
 * keeps the sum the same keeps the same checksum. The system zones are counted in their own
 * variable, but that count does not go into the hash.
 */
using System;
using System.Text;
using Bridelor.Project.Model.ProjectItems;
using System.Security.Cryptography;
using Nito.HashAlgorithms;

namespace Bridelor.CodeGeneration.CodeGeneration
{
    internal static class CheckSumCalculator
    {
        internal static string CalculateCheckSum(ProjectItemCollectionPlant plant)
        {
            var zoneC = 0;
            var zoneC2 = 0;
            var stepC = 0;


            // A reflected CRC-32 setup: the data bytes and the result are bit-reversed, the
            // register starts at all ones, and no final XOR is applied.
            var definition = new CRC32.Definition
            {
                Initializer = 0xffffffff,
                TruncatedPolynomial = 0x04C11DB7,
                FinalXorValue = 0x00000000,
                ReverseResultBeforeFinalXor = true,
                ReverseDataBytes = true,
            };
            
            foreach (var hwz in plant.HardwareZones)
            {
                foreach (var seq in hwz.Sequences)
                {
                    foreach (var zone in seq.ZoneCollection.Zones)
                    {
                        if (zone.IsSystemZone)
                            zoneC += 1;
                        else
                            zoneC2 += 1;
                    }

                    foreach (var step in seq.StepCollection.Steps)
                    {
                        stepC += 1;
                    }
                }
            }

            var algorithm = new CRC32(definition);
            // The four bytes of the int follow the machine's byte order. For example, 3 non-system
            // zones and 5 steps hash the bytes of the value 8.
            var bytes = BitConverter.GetBytes(zoneC2 + stepC);
            var result = algorithm.ComputeHash(bytes);

            // Reads the 4-byte hash back as an unsigned value and formats it as "16#" followed by
            // exactly eight uppercase hex digits, padded with zeros.
            return "16#" + BitConverter.ToUInt32(result, 0).ToString("X8");
        }
    }
}
