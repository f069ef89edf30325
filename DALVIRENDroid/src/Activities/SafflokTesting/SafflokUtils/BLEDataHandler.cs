/*
 * Decodes a byte buffer of tag/length/value records sent by a lock over BLE into typed fields,
 * then renders them as text. The constructor runs parseTlv once. parseTlv walks the records,
 * stores each decoded value in a field, and builds a hex trace in messagestring. The getters read
 * those fields, and getInterpretedMessagestring combines flags, battery, system type, getLockModel
 * and getLockIdentificationInfo into a readable report. Record order matters: tag 4 is decoded
 * according to systemType, which only tag 3 sets, so a tag 4 record that comes before tag 3 is
 * read with the default systemType of 0.
 */
using System;

using Android.Content;

namespace DALVIREN.Droid.Activities.SafflokTesting.SafflokUtils
{
    public class BLEDataHandler
    {

        /// <summary>
        /// True only when the first value byte of tag 0 is 0x00. That same byte is also stored in
        /// errorCode, so an errorCode of 0 means access was granted.
        /// </summary>
        private bool accessGranted;
        private int errorCode;
        /// <summary>
        /// Bitfield from the second value byte of tag 0. getInterpretedMessagestring decodes its
        /// low four bits as described in the parseTlv comment.
        /// </summary>
        private int flags;
        /// <summary>
        /// Set only by tag 3. Per the code's comments, 0 selects Saflok and 1 selects Ilco. It
        /// keeps its default of 0 until tag 3 arrives.
        /// </summary>
        private int systemType;
        private int lockModel;
        /// <summary>
        /// The identification strings are stored already labelled and newline-terminated, so
        /// getLockIdentificationInfo only concatenates them.
        /// </summary>
        private String saflokRecordAddress;
        private String saflokPropertyNumber;
        private String saflokLockName;
        private int ilcoLockType;
        private String ilcoDoorIdNmbre;
        private String ilcoLockId;
        private String batteryStatus;
        private String batteryVoltage;
        /// <summary>
        /// Space-separated hex trace of every parsed byte, one line per record.
        /// </summary>
        private String messagestring;
        private String interpretedMessagestring;
        /// <summary>
        /// Assigned only in getInterpretedMessagestring, and only when access is denied.
        /// </summary>
        private SaflokLockError.SaflokLockErrorCode saflokLockError;

        public BLEDataHandler(Byte[] data)
        {

            // A null array throws at data.Length inside parseTlv, so callers must pass a non-null
            // buffer.
            parseTlv(data);
        }

        /**
	     * Parses the tag/length/value records sent by the lock.
	     *
	     *	Flags bitfield:
	     * 		Bit 0 First Access
	     * 		Bit 1 Motor Status Locked
	     * 		Bit 2 Door Ajar Switch
	     * 		Bit 3 Deadbolt Switch
	     */
        public void parseTlv(Byte[] data)
		{
            Int32 currentIndex = 0; // zähler für die aktuelle stelle im Array
            Int32 lastIndex = data.Length;

			// The trace is reset on each call, but fields from an earlier call keep their values
			// unless a new record overwrites them.
			this.messagestring = "";

			// A record needs at least a tag byte and a length byte. An empty array yields an empty
			// trace, and a single trailing byte is neither parsed nor logged.
			while (currentIndex + 1 < lastIndex) {
				this.messagestring += string.Format("{0:x2} ", data[currentIndex]);
				// The byte is cast to int (0–255) and the index moves past the tag. Tags above 4
				// go to the default branch.
				switch ((int) data[currentIndex++]) {

				    // TAG  0 - ACCESS_INFO "ACCESS_GRANTED"
				    case 0: //Access Info
                    {
                            // The length byte is logged before it is consumed, so the trace reads
                            // tag, length, value.
                            this.messagestring += string.Format("{0:x2} ", data[currentIndex]); //Get Length
                            Int32 len = (int) data[currentIndex++];

                            // Demands at least two bytes even when len is smaller, so both reads
                            // below stay in range. If the buffer is short, parsing stops: earlier
                            // fields are kept and the trace ends after the length byte.
                            if (!fits(data, currentIndex, Math.Max(len, 2)))
                            {
                                return;
                            }

                            // Get Value
                            this.accessGranted = (data[currentIndex] == 0x00);

                            this.errorCode = data[currentIndex] & 0xff;
                            this.flags = data[currentIndex + 1] & 0xff;

                            this.messagestring += string.Format("{0:x2}", data[currentIndex]);
                            this.messagestring += string.Format("{0:x2}\n", data[currentIndex + 1]);

				            // Advances by the declared length, so value bytes beyond the first two
				            // are skipped without being logged.
				            currentIndex += len;

					        break;
                    }
				
				    // TAG 1 - BATTERY_STATUS
				    case 1:
                    {
                        this.messagestring += string.Format("{0:x2} ", data[currentIndex]); //Get Length
                        Int32 len = (int) data[currentIndex++];

                        if (!fits(data, currentIndex, Math.Max(len, 1)))
                        {
                            return;
                        }

                        // Only 0x01 counts as OK. Every other value, including 0x00, is reported
                        // as low.
                        this.batteryStatus = (data[currentIndex] == 0x01)
                            ? "BATTERY_OK"
                            : "BATTERY_LOW";

                        this.messagestring += string.Format("{0:x2}\n", data[currentIndex]);

				        currentIndex += len; // Next tag

					    break;
                    }

				
				    // TAG 2 - LOCK_BATTERY_VOLTAGE
				    case 2:
				    {
                        this.messagestring += string.Format("{0:x2} ", data[currentIndex]); // Get Length
                        Int32 len = (int) data[currentIndex++];

                        if (!fits(data, currentIndex, Math.Max(len, 2)))
                        {
                            return;
                        }

                        // Get value
                        int locBatt = (data[currentIndex] & 0xFF) << 8;
                        locBatt += (data[currentIndex + 1] & 0xFF);

                        // Stored as a decimal string because getters and the report use text.
                        this.batteryVoltage = locBatt + "";

                        this.messagestring += string.Format("{0:x2}", data[currentIndex]);
                        this.messagestring += string.Format("{0:x2}\n", data[currentIndex + 1]);

                        currentIndex += len;

					    break;
				    }
				
				    // TAG 3 - LOCK_SYSTEM_AND_MODEL
				    case 3:
				    {
                        this.messagestring += string.Format("{0:x2} ", data[currentIndex]);// Get Length
                        Int32 len = (int) data[currentIndex++];

                        if (!fits(data, currentIndex, Math.Max(len, 2)))
                        {
                            return;
                        }

                        // This value selects both how tag 4 is decoded and which table
                        // getLockModel uses.
                        this.systemType = data[currentIndex] & 0xFF;
                        this.lockModel = data[currentIndex + 1] & 0xFF;

                        this.messagestring += string.Format("{0:x2}", data[currentIndex]);
                        this.messagestring += string.Format("{0:x2}\n", data[currentIndex + 1]);

				        currentIndex += len; // Next tag

					    break;
				    }
				
				    // TAG 4 - LOCK_IDENTIFICATION
				    case 4:
				    {
                        this.messagestring += string.Format("{0:x2} ", data[currentIndex]);// Get Length
                        Int32 len = (int) data[currentIndex++];

                        // Both layouts read nine value bytes (indices 0–8), so nine must be
                        // present whatever len declares.
                        if (!fits(data, currentIndex, Math.Max(len, 9)))
                        {
                            return;
                        }

				        // For a systemType other than 0 or 1, no identification field is set, but
				        // the nine bytes are still logged below.
				        if (this.systemType == 0) { // SAFLOK

                            // Two bytes as uppercase hex. For example, 0x01 0x2A gives "Lock
                            // Record Address: 0x012A\n".
                            this.saflokRecordAddress = $"Lock Record Address: 0x";
                            this.saflokRecordAddress += string.Format("{0:X2}", data[currentIndex]);
                            this.saflokRecordAddress += string.Format("{0:X2}", data[currentIndex + 1]);

                            this.saflokRecordAddress += "\n"; // Newline

                            this.saflokPropertyNumber = "Property Number: 0x";
                            this.saflokPropertyNumber += string.Format("{0:X2}", data[currentIndex + 2]);
                            this.saflokPropertyNumber += string.Format("{0:X2}", data[currentIndex + 3]);

                            this.saflokPropertyNumber += "\n"; // Newline

						    this.saflokLockName = "Lock Name: ";
                            // 5 bytes -> the four first bytes are alphanumeric and the fifth byte is an unsigned char to indicate the lock ADA or BAS
                            this.saflokLockName += string.Format("{0}{1}{2}{3}{4}\n", (char)(data[currentIndex + 4] & 0xFF), (char)(data[currentIndex + 5] & 0xFF), (char)(data[currentIndex + 6] & 0xFF), (char)(data[currentIndex + 7] & 0xFF), (char)(data[currentIndex + 8] & 0xFF));
                        }

				        else if (this.systemType == 1) {// ILCO

                            // Kept as a number; getLockIdentificationInfo prints it in decimal
                            // after "Lock Type: ".
                            this.ilcoLockType = data[currentIndex] & 0xFF;

                            this.ilcoDoorIdNmbre = $"Door Id Nmbre: 0x";

                            this.ilcoDoorIdNmbre += string.Format("{0:X2}", data[currentIndex + 1]);
                            this.ilcoDoorIdNmbre += string.Format("{0:X2}", data[currentIndex + 2]);
                            this.ilcoDoorIdNmbre += string.Format("{0:X2}", data[currentIndex + 3]);

                            this.ilcoDoorIdNmbre += "\n";

                            this.ilcoLockId = "Lock Id : 0x";

                            this.ilcoLockId += string.Format("{0:X2}", data[currentIndex + 4]);
                            this.ilcoLockId += string.Format("{0:X2}", data[currentIndex + 5]);
                            this.ilcoLockId += string.Format("{0:X2}", data[currentIndex + 6]);
                            this.ilcoLockId += string.Format("{0:X2}", data[currentIndex + 7]);
                            this.ilcoLockId += string.Format("{0:X2}", data[currentIndex + 8]);

                            this.ilcoLockId += "\n";
                        }

                        // Exactly nine bytes are logged. Any extra bytes covered by len are
                        // skipped at the advance below and never appear in the trace.
                        this.messagestring += string.Format("{0:x2}", data[currentIndex]);
                        this.messagestring += string.Format("{0:x2}", data[currentIndex + 1]);
                        this.messagestring += string.Format("{0:x2}", data[currentIndex + 2]);
                        this.messagestring += string.Format("{0:x2}", data[currentIndex + 3]);
                        this.messagestring += string.Format("{0:x2}", data[currentIndex + 4]);
                        this.messagestring += string.Format("{0:x2}", data[currentIndex + 5]);
                        this.messagestring += string.Format("{0:x2}", data[currentIndex + 6]);
                        this.messagestring += string.Format("{0:x2}", data[currentIndex + 7]);
                        this.messagestring += string.Format("{0:x2}\n", data[currentIndex + 8]);

                        currentIndex += len;

				        break;
				    }
				
				    // Unrecognized TAG, using data as string
				    default:
                    {
                        this.messagestring += string.Format("{0:x2} ", data[currentIndex]); // Get Length
                        Int32 len = (int) data[currentIndex++];

                        // Unlike the known tags, no minimum applies. A length of 0 passes and logs
                        // only a newline.
                        if (!fits(data, currentIndex, len))
                        {
                            return;
                        }

                        Int32 j = 0;
                        for (j = 0; j < len; j++) {
                            this.messagestring += string.Format("{0:x2}", data[currentIndex + j]);
                        }

                        this.messagestring += "\n";

                        currentIndex += len;

				        break;
				    }
				}
			}
        }

        private static bool fits(Byte[] data, int index, int count)
        {
            // index + count cannot overflow here because count is at most 255 from a length byte,
            // or 9.
            return index >= 0 && count >= 0 && index + count <= data.Length;
        }

        // *** ACCESS_GRANTED ***
        public bool isAccessGranted()
		{
			return this.accessGranted;
		}

		/// <summary>
		/// The setters change only the field. messagestring keeps the bytes as parsed, while the
		/// interpreted report reflects the new value.
		/// </summary>
		public void setAccessGranted(bool accessGranted)
		{
			this.accessGranted = accessGranted;
		}

        // *** ERROR_CODE  ***
		public int getErrorCode()
		{
			return this.errorCode;
		}

		public void setErrorCode(int errorCode)
		{
			this.errorCode = errorCode;
		}

        // *** Flags ***
		public int getFlags()
		{
			return this.flags;
		}

		public void setFlags(int flags)
		{
			this.flags = flags;
		}

        // *** BATTERY_STATUS ***
		public string getBatteryStatus()
		{
			return this.batteryStatus;
		}

		public void setBatteryStatus(string batteryStatus)
		{
			this.batteryStatus = batteryStatus;
		}

        // *** BATTERY_VOLTAGE ***
		public string getBatteryVoltage()
		{
			return this.batteryVoltage;
		}

		public void setBatteryVoltage(string batteryVoltage)
		{
			this.batteryVoltage = batteryVoltage;
		}

        // *** Lock identification ***
        public string getLockIdentificationInfo()
		{
			// If no tag 4 arrived, the string fields are null. C# concatenation treats null as
			// empty, so the Saflok branch then returns an empty string.
			if (this.systemType == 0) { // Saflok
				return this.saflokRecordAddress + this.saflokPropertyNumber + this.saflokLockName;
			} else if (this.systemType == 1) { // Ilco system
				return "Lock Type: " + this.ilcoLockType + "\n"
					+ this.ilcoDoorIdNmbre
					+ this.ilcoLockId;
			} else {
				return "Unknown Lock Identification info\n";
			}
		}

        // *** Lock model ***
        public string getLockModel()
		{
			if (this.systemType == 0) { //Saflok lock system
				// Model numbers map to names by explicit sets and ranges. For example, lockModel
				// 20 falls in 16–31 and gives "Lock Model RT\n". Values outside every listed set,
				// such as 80–95 or anything above 97, reach the final else.
				if (this.lockModel == 0 || this.lockModel == 1 || this.lockModel == 4 ||  this.lockModel == 7
						|| this.lockModel == 8 || this.lockModel == 9 || this.lockModel == 12 ||  this.lockModel == 15) {
					return "Lock Model MT2\n";
				} else if (this.lockModel == 2 || this.lockModel == 10 || this.lockModel == 11) {
					return "Lock Model MCC\n";
				} else if (this.lockModel == 3 || this.lockModel == 5 || this.lockModel == 6
						|| this.lockModel == 13 || lockModel == 14) {
					return "Lock Model RCU/ECU\n";
				} else if (this.lockModel >= 16 && this.lockModel <= 31) {
					return "Lock Model RT\n";
				} else if (this.lockModel == 32 || this.lockModel == 33 || this.lockModel == 36
						|| this.lockModel >= 38 && this.lockModel <= 47) {
					return "Lock Model MT4\n";
				} else if (this.lockModel == 34) {
					return "MCC4\n";
				} else if (this.lockModel == 35 || this.lockModel == 37) {
					return "RCU4/ECU4\n";
				} else if (this.lockModel >= 48 && this.lockModel <= 63) {
					return "Confidant\n";
				} else if (this.lockModel >= 64 && this.lockModel <= 78) {
					return "Secure Wall Reader\n";
				} else if (this.lockModel == 79) {
					return "Keyscan Reader\n";
				} else if (this.lockModel == 96 || this.lockModel == 97) {
					return "Bambino\n";
				} else {
					return "Unknown Lock Model\n";
				}
			} else if (this.systemType == 1) { //Ilco lock system
				// Ilco uses a one-to-one table from 1 to 11. A model of 0 and any value above 11
				// both give "Unknown Lock Model\n".
				if (this.lockModel == 0) {
					return "Unknown Lock Model\n";
				} else if (this.lockModel == 1) {
					return "Lock Model 760\n";
				} else if (this.lockModel == 2) {
					return "Lock Model 710-II/730/720-II/71M\n";
				} else if (this.lockModel == 3) {
					return "Lock Model RAC\n";
				} else if (this.lockModel == 4) {
					return "Lock Model SOL710\n";
				} else if (this.lockModel == 5) {
					return "Lock Model 700-II\n";
				} else if (this.lockModel == 6) {
					return "Lock Model 790\n";
				} else if (this.lockModel == 7) {
					return "Lock Model 790M\n";
				} else if (this.lockModel == 8) {
					return "Lock Model Confidant\n";
				} else if (this.lockModel == 9) {
					return "Lock Model Q90\n";
				} else if (this.lockModel == 10) {
					return"Lock Model 790 Plus\n";
				} else if (this.lockModel == 11) {
					return"Lock Model Confidant Plus\n";
				} else {
					return "Unknown Lock Model\n";
				}
			} else {
				return "Unknown Lock Model\n";
			}
		}

        //*** messagestring ***
        public string getMessagestring()
		{
			return this.messagestring;
		}

        public string getInterpretedMessagestring(Context context)
		{
			// The report is rebuilt from empty on every call, so repeated calls return the same
			// text unless fields change in between.
			interpretedMessagestring = "";
			if (this.accessGranted) {
				this.interpretedMessagestring += "Access is Granted\n";
			} else {
				this.interpretedMessagestring += string.Format("Access is not granted\nError code: {0}\n", this.errorCode);
				// SaflokLockError.fromCode returns the enum member with that number, or
				// Any_UnknownError for codes not listed (for example 0 or 200).
				this.saflokLockError = SaflokLockError.fromCode(this.errorCode);
				this.interpretedMessagestring += "Error description: Need to update ";
			}

			// Each line tests one bit. For example, flags 0x06 gives Not First Access, Motor
			// Status Locked, Door Ajar Switch On, Deadbolt Switch Off.
			this.interpretedMessagestring += ((this.flags & 0x01) == 0x01) ? "First Access\n" : "Not First Access\n";
			this.interpretedMessagestring += (( (this.flags & 0x02) >> 1) == 0x01) ? "Motor Status Locked\n" : "Motor Status Unlocked\n";
			this.interpretedMessagestring += (( (this.flags & 0x04) >> 2)== 0x01) ? "Door Ajar Switch On\n" : "Door Ajar Switch Off\n";
			this.interpretedMessagestring += (( (this.flags & 0x08) >> 3) == 0x01) ? "Deadbolt Switch On\n" : "Deadbolt Switch Off\n";

			// If no tag 1 was parsed, batteryStatus is null and this adds an empty line.
			this.interpretedMessagestring += this.batteryStatus + "\n";
			this.interpretedMessagestring += "Battery Voltage: " + this.batteryVoltage + "mV\n";
			// Any systemType other than 1, including unknown values, is labelled Saflok here,
			// while getLockModel and getLockIdentificationInfo report those values as unknown.
			this.interpretedMessagestring += (this.systemType == 1) ? "Ilco lock system\n" : "Saflok lock system\n";

			this.interpretedMessagestring += this.getLockModel();
			this.interpretedMessagestring += this.getLockIdentificationInfo();

			return this.interpretedMessagestring;
		}
        


    }


}
