/*
 * Implements a 15-day trial clock and a registration-key check, keeping all state in the registry
 * through the Registry helper, which each call here treats as failed when it returns nonzero.
 * DaysLeft stores today's date on first use and counts days from it. IsRegistered derives a
 * five-digit key from the device owner's name and compares it with the key saved by Register.
 * CheckRegState combines both results into one status code.
 */
using System;
using System.Collections.Generic;

namespace PPMAdv.Utils
{
    public class SK
    {

        /// <summary>
        /// The first key holds the saved registration key that Register writes and RegKey and
        /// IsRegistered read; the second holds the start-of-trial timestamp used by DaysLeft.
        /// </summary>
        static private string programKey = @"\Software\Rallenor\PPMAdv";
        static private string programRegKeyValue = "RegKey";
        static private string timestampKey = @"\Software\Microsoft\Windows\Gapro777";
        static private string timestampRegKeyValue = "ISPN";

        /// <summary>
        /// Returns 3 when the stored key matches the owner name, otherwise 0 while the trial runs,
        /// 2 after it when no owner name is set, and 1 after it when a name exists but the key does
        /// not match.
        /// </summary>
        static public int CheckRegState()
        {
            string sOwnerName = OwnerName();
            if (DaysLeft() >= 0) // Trial period
            {
                //Trial
                if ((sOwnerName != "") && (SK.IsRegistered(sOwnerName))) // registered properly 
                {
                    // Registered
                    return 3;
                }
                else
                {
                    // Trial. The state could be also invalid, but we'll assume trial to allow user input the owner key.
                    return 0;
                }
            }
            else // trial ended
            {
                if (sOwnerName == "") // No owner name
                {
                    // Invalid state
                    return 2;
                }
                if (SK.IsRegistered(sOwnerName)) // registered properly 
                {
                    // Registered
                    return 3;
                }
                // Invalid state
                return 1;
            }
        }

        /// <summary>
        /// Returns 15 minus whole days since the stored date, or -1 if the timestamp still cannot
        /// be read after trying to create it; a result of 0 still counts as trial in CheckRegState.
        /// </summary>
        static public int DaysLeft()
        {
            string timestampBack = "";
            // A missing value means first use, so today's ticks are written as the trial start.
            if (Registry.GetStringValue(timestampKey, timestampRegKeyValue, ref timestampBack) != 0)
            {
                timestampBack = DateTime.Today.Ticks.ToString();
                Registry.CreateKey(timestampKey);
                Registry.CreateValueString(timestampKey, timestampRegKeyValue, timestampBack);
            }
            // Reads the value again so that a failed write also gives -1.
            if (Registry.GetStringValue(timestampKey, timestampRegKeyValue, ref timestampBack) != 0)
            {
                return -1;
            }
            if (timestampBack == "")
            {
                return -1;
            }
            // Convert.ToInt64 throws if the stored text is not a number; a date stored 3 days ago
            // gives 15 - 3 = 12.
            TimeSpan ts = TimeSpan.FromTicks(DateTime.Today.Ticks - Convert.ToInt64(timestampBack));
            return 15 - ts.Days;
        }

        static public string OwnerName()
        {
            string sOwnerName = "";
            if (Registry.GetStringValue(@"\ControlPanel\Owner", "Owner", ref sOwnerName) != 0)
                return "";
            // Keeps only the text before the first null character of the stored value.
            return sOwnerName.Split('\0')[0];
        }

        static public string RegKey()
        {
            string sRegKey = "";
            if (Registry.GetStringValue(programKey, programRegKeyValue, ref sRegKey) != 0)
                return "";
            return sRegKey;
        }

        /// <summary>
        /// Returns false when no key is stored or it is empty; otherwise compares the stored text
        /// exactly with the key computed from initUserName.
        /// </summary>
        static public bool IsRegistered(string initUserName)
        {
            string RegisterKey = "";
            if (Registry.GetStringValue(programKey, programRegKeyValue, ref RegisterKey) != 0)
            {
                return false;
            }
            if (RegisterKey == "")
            {
                return false;
            }
            string userName, registrationKeyCalculated;
            // Names longer than 10 characters use their first 5 and last 5 characters, so a
            // 12-character name uses positions 0-4 and 7-11.
            if (initUserName.Length > 10) userName = initUserName.Substring(0, 5) + initUserName.Substring(initUserName.Length - 5, 5);
            else userName = initUserName;
            // Six-slot working stack that Grabble pushes onto and Goyle pops from; slot 0 is the
            // top.
            int[] crcStack = new int[6];
            crcStack[0] = 0;
            int CRC = crcStack[0];
            for (int i = 0; i < userName.Length; i++)
            {
                // The cast keeps only the low byte of each character.
                int Ch = (byte)userName[i];
                // Each pass works out CRC = 3 * (CRC + 3*Ch + (CRC == 0 ? 653 : 0) - i); for the
                // name "A" (Ch 65, i 0, CRC 0) this gives 3 * (195 + 653) = 2544.
                crcStack = Grabble(crcStack); crcStack[0] = CRC; crcStack = Grabble(crcStack);
                crcStack[0] = 0; crcStack[0] = (crcStack[0] == crcStack[1]) ? 1 : 0;
                crcStack = Goyle(crcStack); crcStack = Grabble(crcStack); crcStack[0] = 653; crcStack[0] = crcStack[0] * crcStack[1];
                crcStack = Goyle(crcStack); crcStack = Grabble(crcStack); crcStack[0] = Ch; crcStack[0] = crcStack[0] + crcStack[1];
                crcStack = Goyle(crcStack); crcStack = Grabble(crcStack); crcStack[0] = Ch; crcStack = Grabble(crcStack); crcStack[0] = 2;
                crcStack[0] = crcStack[0] * crcStack[1]; crcStack = Goyle(crcStack); crcStack[0] = crcStack[0] + crcStack[1];
                crcStack = Goyle(crcStack); crcStack = Grabble(crcStack); crcStack[0] = CRC; crcStack[0] = crcStack[0] + crcStack[1];
                crcStack = Goyle(crcStack); crcStack = Grabble(crcStack); crcStack[0] = i; crcStack[0] = crcStack[1] - crcStack[0];
                crcStack = Goyle(crcStack); crcStack = Grabble(crcStack); crcStack[0] = 3; crcStack[0] = crcStack[0] * crcStack[1];
                crcStack = Goyle(crcStack); CRC = crcStack[0];
            }
            // Keeps the low 16 bits, so the result is 0 to 65535 even when the int arithmetic
            // above wraps.
            CRC = CRC & 65535;

            // Pads to five digits and keeps the last five, so 2544 becomes "02544".
            registrationKeyCalculated = "00000" + CRC.ToString();
            registrationKeyCalculated = registrationKeyCalculated.Substring(registrationKeyCalculated.Length - 5, 5);
            if (registrationKeyCalculated == RegisterKey)
            {
                return true;
            }
            else
            {
                return false;
            }
      }

      /// <summary>
      /// Pushes: moves each slot one deeper, dropping slot 5, and leaves slot 0 also copied in slot
      /// 1.
      /// </summary>
      static public int[] Grabble(int[] Stack)
      {
        Stack[5] = Stack[4];
        Stack[4] = Stack[3];
        Stack[3] = Stack[2];
        Stack[2] = Stack[1];
        Stack[1] = Stack[0];
        return Stack;
      }

      /// <summary>
      /// Pops: moves slots 2-5 up one place, leaving slot 0 and slot 5 unchanged.
      /// </summary>
      static public int[] Goyle(int[] Stack)
      {
        Stack[1] = Stack[2];
        Stack[2] = Stack[3];
        Stack[3] = Stack[4];
        Stack[4] = Stack[5];
        return Stack;
      }

        /// <summary>
        /// Creates the program key and stores regCode without checking it; returns false if either
        /// registry call fails.
        /// </summary>
        static public bool Register(string regCode)
        {
            if (Registry.CreateKey(programKey) != 0)
            {
                return false;
            }
            if (Registry.CreateValueString(programKey, programRegKeyValue, regCode) != 0)
            {
                return false;
            }
            return true;
        }
    
    }
}
