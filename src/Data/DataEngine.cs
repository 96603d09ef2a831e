/*
 * Keeps a password-protected store of records in six files, D0 to D5, inside one folder. D0 holds
 * a signature and the hash of the password. D1 to D5 each hold a flat run of records, one file per
 * enumDataFileType value, and each record is a deleted flag, an integer ID, a 16-bit length and an
 * encrypted payload. OpenEnvironment or CreateEnvironment has to succeed first, because every
 * other call builds its paths from the stored folder and encrypts or decrypts with the stored
 * password. Records are changed in place only by DeleteRecord, which rewrites a record with its
 * deleted flag set. Restore, password change and packing write replacement files first, then
 * delete the live files and rename the new ones into place.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using PPMAdv.Data.Basic;

namespace PPMAdv.Data
{
	/// <summary>
	/// Holds the folder and password that all calls share, so one instance serves one database at a
	/// time; most calls clear lastError on entry and fill it when they return false or -1.
	/// </summary>
	public class DataEngine
    {
        /// <summary>
        /// Written at the start of D0 and of every backup file, and checked byte for byte as ASCII
        /// when opening or restoring.
        /// </summary>
        const string mainSignature = "Sunrise3PPM002";
        /// <summary>
        /// Expected at the start of a backup read by RestoreFromOldBackup; the restore rewrites D0
        /// with mainSignature, so the restored database opens like a current one.
        /// </summary>
        const string mainOldSignature = "Sunrise3PPM001";
        /// <summary>
        /// Folder holding D0 to D5; set only when an open or create succeeds, and joined with
        /// "\\D1" and the other names to build every file path.
        /// </summary>
        private string dataLocation;
        /// <summary>
        /// Password kept in memory; the single-argument ReadFileRecord and WriteFileRecord
        /// overloads decrypt and encrypt payloads with it, so it has to match the password the
        /// files were written under.
        /// </summary>
        private string dataPassword;
        /// <summary>
        /// Hash of dataPassword, written into backup headers; after a create, open, restore or
        /// password change it equals the hash stored in D0.
        /// </summary>
        private string dataPasswordHashed;

        /// <summary>
        /// Text of the most recent failure; calls clear it on entry, so it reads empty after a call
        /// that succeeded.
        /// </summary>
        private string lastError;
        public string LastError 
        {
            get 
            { 
                return lastError; 
            }
        }

        public DataEngine()
        {
        }

        /// <summary>
        /// Checks that the folder holds a database whose D0 signature matches mainSignature and
        /// whose stored hash equals the hash of DataPassword, then adopts that folder and password.
        /// It returns false with lastError set for a missing folder or file, a wrong signature or a
        /// wrong password, and any exception also ends in false.
        /// </summary>
        public bool OpenEnvironment(string TargetDataLocation, string DataPassword)
        {
            lastError = "";
            BinaryReader fileLoad = null;
            try 
            {
				// The folder and password fields keep their previous values unless every check
				// passes.
				string newDataPasswordHashed = Crypto.GenerateHash(DataPassword);

                if (!Directory.Exists(TargetDataLocation)) 
                {
                    lastError = "Unable to locate data folder.";
                    return false;
                }

				// All six files must be present; a folder with only some of them is reported as
				// needing a rebuild and is not opened.
				if (!File.Exists(TargetDataLocation + "\\D0") || 
					!File.Exists(TargetDataLocation + "\\D1") ||
					!File.Exists(TargetDataLocation + "\\D2") ||
					!File.Exists(TargetDataLocation + "\\D3") ||
					!File.Exists(TargetDataLocation + "\\D4") ||
					!File.Exists(TargetDataLocation + "\\D5")
				   )
                {
                    lastError = "Unable to locate data files; the database needs to be rebuilt.";
                    return false;
                }

				//load password file and make sure the password check is OK
				FileStream fileStream = new FileStream(TargetDataLocation + "\\D0", FileMode.Open);
				// The reader follows the D0 layout that CreateEnvironment writes.
				fileLoad = new BinaryReader(fileStream);
				Encoding enc = Encoding.ASCII;
				byte[] fileSignatureBytes = enc.GetBytes(mainSignature);
				// If D0 is shorter than the signature, ReadBytes returns a short array and the
				// comparison throws; the catch closes D0 and reports this as an unknown error.
				byte[] fileMainDataBuffer = fileLoad.ReadBytes(fileSignatureBytes.Length);
				// Any byte that differs from mainSignature stops the open here, including a D0
				// written with mainOldSignature.
				for (int i = 0; i < fileSignatureBytes.Length; i++)
				{
					if 	(fileSignatureBytes[i] != fileMainDataBuffer[i])
					{
                        fileLoad.Close();
                        lastError = "Signature file is corrupted or incompatible database version.";
						return false;
					}
				}
				// Count of hash bytes that follow; if D0 ends early ReadBytes returns fewer bytes,
				// and the length comparison below then reports a wrong password.
				int len = fileLoad.ReadInt32();
				byte[] dataPasswordHashedBytes = enc.GetBytes(newDataPasswordHashed);
				byte[] fileDataPasswordHashedBytes = fileLoad.ReadBytes(len);
				// Comparing lengths first keeps the byte loop inside both arrays; for example a
				// stored hash of 40 bytes against a computed one of 44 fails here before any byte
				// is indexed.
				if (dataPasswordHashedBytes.Length != fileDataPasswordHashedBytes.Length)
				{
					fileLoad.Close();
					lastError = "Wrong password";
					return false;
				}
				for (int i = 0; i < len; i++)
				{
					if 	(dataPasswordHashedBytes[i] != fileDataPasswordHashedBytes[i])
					{
						fileLoad.Close();
						lastError = "Wrong password";
						return false;
					}
				}
				fileLoad.Close();
				// Set only after the signature and password checks pass, so later calls use this
				// folder and password only once they have been verified.
				dataLocation = TargetDataLocation;
				dataPassword = DataPassword;
				dataPasswordHashed = newDataPasswordHashed;
                return true;
            }
            catch (Exception exp) 
            {
                // fileLoad is still null when the exception came before the reader existed, for
                // example from GenerateHash or from opening D0.
                if (fileLoad != null) fileLoad.Close();
                lastError = "Unknown error. Database might need to be rebuilt:\n" + exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds an empty database: D0 holds the signature and the hash of DataPassword, and D1 to
        /// D5 are zero-length. With forceCreation false it refuses a folder that already holds any
        /// of the six files; with true it first deletes them through CleanEnvironment.
        /// </summary>
        public bool CreateEnvironment(string TargetDataLocation, bool forceCreation, string DataPassword)
        {
            lastError = "";
            // CleanEnvironment returns false both for a missing folder and for a failed delete, so
            // a forced creation in a missing folder reports the delete message, not the folder
            // message.
            if (forceCreation)
            {
                if (!CleanEnvironment(TargetDataLocation)) 
                {
                    lastError = "Couldn't delete existing database files.";
                    return false;
                }
            }
            try
            {
				// These two fields change before the folder and file checks, so they hold the new
				// password even when this method then returns false; dataLocation is set only at
				// the end.
				dataPassword = DataPassword;
				dataPasswordHashed = Crypto.GenerateHash(dataPassword);

				if (!Directory.Exists(TargetDataLocation)) 
                {
                    lastError = "Unable to locate data folder.";
                    return false;
                }

                // A single existing file blocks creation, so this method does not write over a
                // partial database unless forceCreation cleared it first.
                if (File.Exists(TargetDataLocation + "\\D0") ||
                    File.Exists(TargetDataLocation + "\\D1") ||
                    File.Exists(TargetDataLocation + "\\D2") ||
                    File.Exists(TargetDataLocation + "\\D3") ||
					File.Exists(TargetDataLocation + "\\D4") ||
					File.Exists(TargetDataLocation + "\\D5")
                    )
                {
                    lastError = "Some of the data files already exist.";
                    return false;
                }
                
				//create password file
				FileStream pwdFileStream = new FileStream(TargetDataLocation + "\\D0", FileMode.Create);
				// D0 layout: the signature bytes with no length prefix, the hash length as a
				// four-byte little-endian int, then the hash as ASCII bytes. The length is the
				// string's character count, which equals its byte count because ASCII uses one
				// byte per character. OpenEnvironment, the restore methods and ChangePassword read
				// or write this same layout.
				BinaryWriter pwdFileWrite = new BinaryWriter(pwdFileStream);
				Encoding enc = Encoding.ASCII;
				byte[] sig = enc.GetBytes(mainSignature);
				pwdFileWrite.Write(sig);
				pwdFileWrite.Write(dataPasswordHashed.Length);
				pwdFileWrite.Write(enc.GetBytes(dataPasswordHashed));
				pwdFileWrite.Close();

				//create rest of files
                FileStream fileStream = new FileStream(TargetDataLocation + "\\D1", FileMode.Create, FileAccess.ReadWrite);
                fileStream.Close();
                fileStream = new FileStream(TargetDataLocation + "\\D2", FileMode.Create, FileAccess.ReadWrite);
                fileStream.Close();
                fileStream = new FileStream(TargetDataLocation + "\\D3", FileMode.Create, FileAccess.ReadWrite);
				fileStream.Close();
                fileStream = new FileStream(TargetDataLocation + "\\D4", FileMode.Create, FileAccess.ReadWrite);
				fileStream.Close();
                fileStream = new FileStream(TargetDataLocation + "\\D5", FileMode.Create, FileAccess.ReadWrite);
                fileStream.Close();
                // The folder is recorded only after all six files exist, and later calls such as
                // PurgeDatabase reuse it.
                dataLocation = TargetDataLocation;
                return true;
            }
			catch (Exception exp) 
            {
                lastError = "Unknown error while creating new database:\n" + exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Deletes whichever of D0 to D5 exist and leaves any other files in the folder alone. It
        /// returns false without setting lastError when the folder is missing, and false with
        /// lastError set if a delete throws.
        /// </summary>
        private bool CleanEnvironment(string TargetDataLocation)
        {
            lastError = "";
            try 
            {
                if (!Directory.Exists(TargetDataLocation)) 
                {
                    return false; //workspace doesn't exist, clean & forget..
                }
                if (File.Exists(TargetDataLocation + "\\D0")) 
                {File.Delete(TargetDataLocation + "\\D0");}
                if (File.Exists(TargetDataLocation + "\\D1")) 
                {File.Delete(TargetDataLocation + "\\D1");}
                if (File.Exists(TargetDataLocation + "\\D2")) 
                {File.Delete(TargetDataLocation + "\\D2");}
                if (File.Exists(TargetDataLocation + "\\D3")) 
                {File.Delete(TargetDataLocation + "\\D3");}
                if (File.Exists(TargetDataLocation + "\\D4")) 
                {File.Delete(TargetDataLocation + "\\D4");}
                if (File.Exists(TargetDataLocation + "\\D5")) 
                {File.Delete(TargetDataLocation + "\\D5");}
                return true;
            }
            catch (Exception exp) 
            {
                lastError = "Unknown error while cleaning database:\n" + exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Empties the open database by forcing CreateEnvironment on the current folder and
        /// password, which deletes D0 to D5 and writes a fresh D0 and empty data files. It needs an
        /// earlier successful open or create so that dataLocation is set.
        /// </summary>
        public bool PurgeDatabase() 
        {
            lastError = "";
            if (!CreateEnvironment(dataLocation, true, dataPassword)) 
            {
                //not lastErrored here
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one backup file: a D0-style header built from mainSignature and
        /// dataPasswordHashed, then every record of D1 to D5 in that order, with one 255 byte after
        /// each file's records. Records are copied as they lie on disk, still encrypted and
        /// including deleted ones, so the backup restores only with a password whose hash matches
        /// the one in its header.
        /// </summary>
        public bool CreateBackup(string BackupFilePath) 
        {
            lastError = "";
            // Section end marker; the restore methods treat a 255 found where a record's deleted
            // flag would start as the end of a section, so deleted flags have to stay below 255.
            byte deliniator = 255;
            try 
            {
                FileStream backupStream = new FileStream(BackupFilePath, FileMode.Create, FileAccess.ReadWrite);
                BinaryWriter binaryWriter = new BinaryWriter(backupStream);
				//signature and pass w not encrypted	
				binaryWriter.Write(Encoding.ASCII.GetBytes(mainSignature));
				binaryWriter.Write(dataPasswordHashed.Length);
				binaryWriter.Write(Encoding.ASCII.GetBytes(dataPasswordHashed));

                //db process
                DataFileRecord fileRecord;
                // Reading with decryption off keeps each payload and its stored length byte for
                // byte, so WriteFileRecord with false writes the record back unchanged.
                FileStream fileStream = new FileStream(dataLocation + "\\D1", FileMode.Open);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                //.. this is slow approach.. just called backup once a day or so
                while (binaryReader.PeekChar() != -1) 
                {
                    fileRecord = ReadFileRecord(binaryReader, false);
                    WriteFileRecord(binaryWriter, fileRecord, false);
                }
                binaryReader.Close();
                fileStream.Close();

                // Written even when D1 is empty, so a complete backup has exactly five markers and
                // its sections line up with D1 to D5 on restore.
                binaryWriter.Write(deliniator);

                // D2 to D5 repeat the D1 pattern: open, copy raw records until PeekChar reports
                // the end of the file, close, then write the marker.
                fileStream = new FileStream(dataLocation + "\\D2", FileMode.Open);
                binaryReader = new BinaryReader(fileStream);

                while (binaryReader.PeekChar() != -1) 
                {
                    fileRecord = ReadFileRecord(binaryReader, false);
                    WriteFileRecord(binaryWriter, fileRecord, false);
                }
                binaryReader.Close();
                fileStream.Close();

                binaryWriter.Write(deliniator);

                fileStream = new FileStream(dataLocation + "\\D3", FileMode.Open);
                binaryReader = new BinaryReader(fileStream);

                while (binaryReader.PeekChar() != -1) 
                {
                    fileRecord = ReadFileRecord(binaryReader, false);
                    WriteFileRecord(binaryWriter, fileRecord, false);
                }
                binaryReader.Close();
                fileStream.Close();

                binaryWriter.Write(deliniator);

                fileStream = new FileStream(dataLocation + "\\D4", FileMode.Open);
                binaryReader = new BinaryReader(fileStream);

                while (binaryReader.PeekChar() != -1) 
                {
                    fileRecord = ReadFileRecord(binaryReader, false);
                    WriteFileRecord(binaryWriter, fileRecord, false);
                }
                binaryReader.Close();
                fileStream.Close();

                binaryWriter.Write(deliniator);

                fileStream = new FileStream(dataLocation + "\\D5", FileMode.Open);
                binaryReader = new BinaryReader(fileStream);

                while (binaryReader.PeekChar() != -1) 
                {
                    fileRecord = ReadFileRecord(binaryReader, false);
                    WriteFileRecord(binaryWriter, fileRecord, false);
                }
                binaryReader.Close();
                fileStream.Close();

                binaryWriter.Write(deliniator);

                // Closing the writer flushes its buffered bytes; if an exception occurs before
                // this point the method returns false and a partial file remains at
                // BackupFilePath.
                binaryWriter.Close();
                backupStream.Close();
            }
            catch (Exception exp) 
            {
                lastError = "Unknown error while creating backup copy: \n" + exp.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Restores with the password currently held, so that password has to hash to the value
        /// stored in the backup header.
        /// </summary>
        public bool RestoreFromBackup(string BackupFilePath) 
        {
            return RestoreFromBackup(BackupFilePath, dataPassword);
        }

        /// <summary>
        /// Replaces D0 to D5 of the open database with a backup made by CreateBackup, after
        /// checking its signature and that newPassword hashes to the stored value. Each section is
        /// first copied into a D0Back to D5Back file, and the live files are deleted and replaced
        /// only after all six are written. Exceptions from that final swap are not caught here, and
        /// on success newPassword becomes the held password.
        /// </summary>
        public bool RestoreFromBackup(string BackupFilePath, string newPassword) 
        {
            lastError = "";
            //initial prep
			{
				FileStream backupStream;
				BinaryReader backupRead;

                try 
                {
                    backupStream = new FileStream(BackupFilePath, FileMode.Open);
                    backupRead = new BinaryReader(backupStream);
                    // Computed before anything is read, so the same value serves both for the
                    // header check and for the new D0.
                    string backupNewPasswordHashed = Crypto.GenerateHash(newPassword);

					Encoding enc = Encoding.ASCII;
					byte[] fileSignatureBytes = enc.GetBytes(mainSignature);
					byte[] fileMainDataBuffer = backupRead.ReadBytes(fileSignatureBytes.Length);
					for (int i = 0; i < fileSignatureBytes.Length; i++)
					{
						if 	(fileSignatureBytes[i] != fileMainDataBuffer[i])
						{
							backupRead.Close();
							lastError = "Backup file is corrupted or of different database version.";
							return false;
						}
					}
					// Same header check as OpenEnvironment; a backup made under a different
					// password fails here with "Wrong password".
					int len = backupRead.ReadInt32();
					byte[] dataPassHashed = enc.GetBytes(backupNewPasswordHashed);
					byte[] fileDataPassHashed = backupRead.ReadBytes(len);
                    if (dataPassHashed.Length != fileDataPassHashed.Length)
                    {
                        backupRead.Close();
                        lastError = "Wrong password";
                        return false;
                    }
                    for (int i = 0; i < len; i++)
                    {
                        if 	(dataPassHashed[i] != fileDataPassHashed[i])
                        {
                            backupRead.Close();
                            lastError = "Wrong password";
                            return false;
                        }
                    }

					// D0Back uses the D0 layout with mainSignature, and the hash it stores is the
					// one just checked, so the restored D0 opens with newPassword.
					FileStream backupDestinationStream = new FileStream(dataLocation + "\\D0Back", FileMode.Create);
					BinaryWriter backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					//signature and pass w not encrypted	
					backupDestinationWrite.Write(Encoding.ASCII.GetBytes(mainSignature));
					backupDestinationWrite.Write(backupNewPasswordHashed.Length);
					backupDestinationWrite.Write(Encoding.ASCII.GetBytes(backupNewPasswordHashed));
					backupDestinationWrite.Close();
					backupDestinationStream.Close();

					backupDestinationStream = new FileStream(dataLocation + "\\D1Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						// Reads one byte to look for the 255 marker. If it is not the marker, the
						// position is rewound and the whole record is read from its first byte.
						// The loop ends with the marker consumed, so the next section starts right
						// after it; for example, two records read as flag, record, flag, record,
						// then 255. A missing marker makes ReadByte throw at the end of the
						// stream, which the catch reports.
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
                            WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();
					backupDestinationStream = new FileStream(dataLocation + "\\D2Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
                            WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();
					backupDestinationStream = new FileStream(dataLocation + "\\D3Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
							WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();

					backupDestinationStream = new FileStream(dataLocation + "\\D4Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
							WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();

					backupDestinationStream = new FileStream(dataLocation + "\\D5Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
							WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();

					backupRead.Close();
					backupStream.Close();
				}
                catch (Exception exp) 
                {
                    lastError = "Unknown error while restoring from backup copy: \n" + exp.Message;
                    return false;
                }
			}

			// Outside the try: the Back files are swapped in one at a time, and each live file is
			// deleted before its replacement is renamed to its name.
			File.Delete(dataLocation + "\\D0");
			File.Move(dataLocation + "\\D0Back", dataLocation + "\\D0");
            File.Delete(dataLocation + "\\D1");
            File.Move(dataLocation + "\\D1Back", dataLocation + "\\D1");
            File.Delete(dataLocation + "\\D2");
            File.Move(dataLocation + "\\D2Back", dataLocation + "\\D2");
            File.Delete(dataLocation + "\\D3");
            File.Move(dataLocation + "\\D3Back", dataLocation + "\\D3");
            File.Delete(dataLocation + "\\D4");
            File.Move(dataLocation + "\\D4Back", dataLocation + "\\D4");
            File.Delete(dataLocation + "\\D5");
            File.Move(dataLocation + "\\D5Back", dataLocation + "\\D5");
            // The held password and hash switch only after the files are in place, so later reads
            // decrypt the restored payloads with the password that passed the header check.
            dataPassword = newPassword;
			dataPasswordHashed = Crypto.GenerateHash(newPassword);
			return true;
		}

		/// <summary>
		/// Same as the two-argument form, using the password currently held.
		/// </summary>
		public bool RestoreFromOldBackup(string BackupFilePath) 
        {
            return RestoreFromOldBackup(BackupFilePath, dataPassword);
        }

        /// <summary>
        /// Restores a backup whose header carries mainOldSignature and that holds three record
        /// sections, for D1 to D3. It follows RestoreFromBackup step by step, except that D4 and D5
        /// are replaced by empty files and the new D0 is written with the current mainSignature.
        /// </summary>
        public bool RestoreFromOldBackup(string BackupFilePath, string newPassword) 
        {
            lastError = "";
            //initial prep
			{
				FileStream backupStream;
				BinaryReader backupRead;

				try 
				{
					backupStream = new FileStream(BackupFilePath, FileMode.Open);
					backupRead = new BinaryReader(backupStream);
					string backupNewPasswordHashed = Crypto.GenerateHash(newPassword);

					Encoding enc = Encoding.ASCII;
					// Only mainOldSignature is accepted here, so a current backup is rejected with
					// the corrupted-or-version message and has to go through RestoreFromBackup.
					byte[] fileSignatureBytes = enc.GetBytes(mainOldSignature);
					byte[] fileMainDataBuffer = backupRead.ReadBytes(fileSignatureBytes.Length);
					for (int i = 0; i < fileSignatureBytes.Length; i++)
					{
						if 	(fileSignatureBytes[i] != fileMainDataBuffer[i])
						{
							backupRead.Close();
							lastError = "Backup file is corrupted or of different database version.";
							return false;
						}
					}
					int len = backupRead.ReadInt32();
					byte[] dataPassHashed = enc.GetBytes(backupNewPasswordHashed);
					byte[] fileDataPassHashed = backupRead.ReadBytes(len);
                    if (dataPassHashed.Length != fileDataPassHashed.Length)
                    {
                        backupRead.Close();
                        lastError = "Wrong password";
                        return false;
                    }
                    for (int i = 0; i < len; i++)
                    {
                        if 	(dataPassHashed[i] != fileDataPassHashed[i])
                        {
                            backupRead.Close();
                            lastError = "Wrong password";
                            return false;
                        }
                    }
                    
					// Writing mainSignature, not mainOldSignature, lets the restored D0 pass
					// OpenEnvironment's signature check.
					FileStream backupDestinationStream = new FileStream(dataLocation + "\\D0Back", FileMode.Create);
					BinaryWriter backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					//signature and pass w not encrypted	
					backupDestinationWrite.Write(Encoding.ASCII.GetBytes(mainSignature));
					backupDestinationWrite.Write(backupNewPasswordHashed.Length);
					backupDestinationWrite.Write(Encoding.ASCII.GetBytes(backupNewPasswordHashed));
					backupDestinationWrite.Close();
					backupDestinationStream.Close();

					backupDestinationStream = new FileStream(dataLocation + "\\D1Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
                            WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();
					backupDestinationStream = new FileStream(dataLocation + "\\D2Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
                            WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();
					backupDestinationStream = new FileStream(dataLocation + "\\D3Back", FileMode.Create);
					backupDestinationWrite = new BinaryWriter(backupDestinationStream);
					{
						long oldPosition = backupRead.BaseStream.Position;
						byte nextByte = backupRead.ReadByte();
						while (nextByte != 255)
						{
							backupRead.BaseStream.Position = oldPosition;
							DataFileRecord fileRecord = ReadFileRecord(backupRead, false);
							WriteFileRecord(backupDestinationWrite, fileRecord, false);
							oldPosition = backupRead.BaseStream.Position;
							nextByte = backupRead.ReadByte();
						}
					}
					backupDestinationWrite.Close();
					backupDestinationStream.Close();

					//new versions of files (old start empty anyway)
					backupDestinationStream = new FileStream(dataLocation + "\\D4Back", FileMode.Create);
					// Created empty because this backup layout has no sections for D4 and D5;
					// FileMode.Create also truncates any leftover D4Back or D5Back.
					backupDestinationStream.Close();
					backupDestinationStream = new FileStream(dataLocation + "\\D5Back", FileMode.Create);
					backupDestinationStream.Close();

					// Any bytes after the third section's marker are left unread.
					backupRead.Close();
					backupStream.Close();
				}
				catch (Exception exp) 
				{
					lastError = "Unknown error while restoring from backup copy: \n" + exp.Message;
					return false;
				}
			}

			File.Delete(dataLocation + "\\D0");
			File.Move(dataLocation + "\\D0Back", dataLocation + "\\D0");
			File.Delete(dataLocation + "\\D1");
			File.Move(dataLocation + "\\D1Back", dataLocation + "\\D1");
			File.Delete(dataLocation + "\\D2");
			File.Move(dataLocation + "\\D2Back", dataLocation + "\\D2");
			File.Delete(dataLocation + "\\D3");
			File.Move(dataLocation + "\\D3Back", dataLocation + "\\D3");
			File.Delete(dataLocation + "\\D4");
			File.Move(dataLocation + "\\D4Back", dataLocation + "\\D4");
			File.Delete(dataLocation + "\\D5");
			File.Move(dataLocation + "\\D5Back", dataLocation + "\\D5");

			dataPassword = newPassword;
			dataPasswordHashed = Crypto.GenerateHash(newPassword);
			return true;
		}

		/// <summary>
		/// Re-encrypts every record of D1 to D5 under newDataPassword, deleted ones included, and
		/// writes a D0 with the new hash. All output goes to D0New through D5New first. The live
		/// files are swapped only after every file has been rewritten without an exception, and
		/// that swap is not covered by the catch.
		/// </summary>
		public bool ChangePassword(string newDataPassword)
		{
			lastError = "";
			try 
			{
				string newDataPasswordHashed = Crypto.GenerateHash(newDataPassword);

				//Create a new configuration file with the password hash
				{
					// D0New is written before any data file is read; if a later step throws, it
					// and any New files already written stay in the folder, and FileMode.Create
					// overwrites them on the next attempt.
					FileStream newPassFileStream = new FileStream(dataLocation + "\\D0New", FileMode.Create);
					BinaryWriter newPassFileWrite = new BinaryWriter(newPassFileStream);
					//we will not encrypt the signature
					newPassFileWrite.Write(Encoding.ASCII.GetBytes(mainSignature));
					//we will store the password hash.
					newPassFileWrite.Write(newDataPasswordHashed.Length);
					newPassFileWrite.Write(Encoding.ASCII.GetBytes(newDataPasswordHashed));
					newPassFileWrite.Close();
					newPassFileStream.Close();
				}

				DataFileRecord fileRecord;
				FileStream fileStream;
				FileStream destinationFileStream;
				BinaryReader fileReader;
				BinaryWriter fileWriter;

				fileStream = new FileStream(dataLocation + "\\D1", FileMode.Open);
				destinationFileStream = new FileStream(dataLocation + "\\D1New", FileMode.Create);
				fileReader = new BinaryReader(fileStream);
				fileWriter = new BinaryWriter(destinationFileStream);
				while (fileReader.PeekChar() != -1) 
				{
					// The single-argument read decrypts with dataPassword, which is still the old
					// password because the field changes only after the swap below; the write then
					// encrypts with newDataPassword and takes the stored length from the new
					// ciphertext.
					fileRecord = ReadFileRecord(fileReader);
					WriteFileRecord(fileWriter, fileRecord, newDataPassword);
				}
				fileReader.Close();
				fileWriter.Close();
				fileStream.Close();
				destinationFileStream.Close();

				fileStream = new FileStream(dataLocation + "\\D2", FileMode.Open);
				destinationFileStream = new FileStream(dataLocation + "\\D2New", FileMode.Create);
				fileReader = new BinaryReader(fileStream);
				fileWriter = new BinaryWriter(destinationFileStream);
				while (fileReader.PeekChar() != -1) 
				{
					fileRecord = ReadFileRecord(fileReader);
					WriteFileRecord(fileWriter, fileRecord, newDataPassword);
				}
				fileReader.Close();
				fileWriter.Close();
				fileStream.Close();
				destinationFileStream.Close();

				fileStream = new FileStream(dataLocation + "\\D3", FileMode.Open);
				destinationFileStream = new FileStream(dataLocation + "\\D3New", FileMode.Create);
				fileReader = new BinaryReader(fileStream);
				fileWriter = new BinaryWriter(destinationFileStream);
				while (fileReader.PeekChar() != -1) 
				{
					fileRecord = ReadFileRecord(fileReader);
					WriteFileRecord(fileWriter, fileRecord, newDataPassword);
				}
				fileReader.Close();
				fileWriter.Close();
				fileStream.Close();
				destinationFileStream.Close();

                fileStream = new FileStream(dataLocation + "\\D4", FileMode.Open);
                destinationFileStream = new FileStream(dataLocation + "\\D4New", FileMode.Create);
				fileReader = new BinaryReader(fileStream);
				fileWriter = new BinaryWriter(destinationFileStream);
				while (fileReader.PeekChar() != -1) 
				{
					fileRecord = ReadFileRecord(fileReader);
					WriteFileRecord(fileWriter, fileRecord, newDataPassword);
				}
				fileReader.Close();
				fileWriter.Close();
				fileStream.Close();
				destinationFileStream.Close();

                fileStream = new FileStream(dataLocation + "\\D5", FileMode.Open);
                destinationFileStream = new FileStream(dataLocation + "\\D5New", FileMode.Create);
				fileReader = new BinaryReader(fileStream);
				fileWriter = new BinaryWriter(destinationFileStream);
				while (fileReader.PeekChar() != -1) 
				{
					fileRecord = ReadFileRecord(fileReader);
					WriteFileRecord(fileWriter, fileRecord, newDataPassword);
				}
				fileReader.Close();
				fileWriter.Close();
				fileStream.Close();
				destinationFileStream.Close();
			}
			catch (Exception exp) 
			{
				lastError = "Unknown error while changing password:\n" + exp.Message;
				return false;
			}
			// Each live file is deleted before its New file is renamed to its name, starting with
			// D0.
			File.Delete(dataLocation + "\\D0");
			File.Move(dataLocation + "\\D0New", dataLocation + "\\D0");
			File.Delete(dataLocation + "\\D1");
			File.Move(dataLocation + "\\D1New", dataLocation + "\\D1");
			File.Delete(dataLocation + "\\D2");
			File.Move(dataLocation + "\\D2New", dataLocation + "\\D2");
			File.Delete(dataLocation + "\\D3");
			File.Move(dataLocation + "\\D3New", dataLocation + "\\D3");
			File.Delete(dataLocation + "\\D4");
			File.Move(dataLocation + "\\D4New", dataLocation + "\\D4");
			File.Delete(dataLocation + "\\D5");
			File.Move(dataLocation + "\\D5New", dataLocation + "\\D5");
			// From here on, the single-argument read and write overloads use the new password for
			// every later record call.
			dataPassword = newDataPassword;
			dataPasswordHashed = Crypto.GenerateHash(newDataPassword);

			return true;
		}

		/// <summary>
		/// Packs D1 to D5 in that order and stops at the first file that fails, which leaves any
		/// files already packed in their packed form; lastError then carries the failing file's
		/// message.
		/// </summary>
		public bool PackDatabase()
        {
            lastError = "";
            try 
            {
                // PackDataFile catches its own exceptions, so the catch below sees only those
                // raised outside its try, such as from its final delete and rename.
                if (!PackDataFile(enumDataFileType.ProjectsFile)) 
                {return false;}
                if (!PackDataFile(enumDataFileType.ProjectsPlansFile)) 
                {return false;}
                if (!PackDataFile(enumDataFileType.ProjectsStatusRecordsFile)) 
                {return false;}
                if (!PackDataFile(enumDataFileType.ProjectsHours)) 
                {return false;}
                if (!PackDataFile(enumDataFileType.ProjectsRevenuesExpenses)) 
                {return false;}

                return true;
            }
            catch (Exception exp) 
            {
                lastError = "Unknown error while packing database files:\n" + exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the kilobytes taken by records marked deleted, counting each payload plus its
        /// 7-byte header (1 flag byte, 4 ID bytes, 2 length bytes). Payloads are read without
        /// decryption, so their lengths are those on disk. It returns -1 with lastError set on any
        /// exception.
        /// </summary>
        public long CalculateUnusedSpace(enumDataFileType dataFileType) 
        {
            try 
            {
                lastError = "";
                long usedSpace = 0;
                DataFileRecord fileRecord;
                BinaryReader fileLoad = new BinaryReader(GetDataFile(dataFileType, FileMode.Open));
                while (fileLoad.PeekChar() != -1) 
                {
                    fileRecord = ReadFileRecord(fileLoad,false);
                    if (fileRecord.byteDeletedFlag == 1) 
                    {
                        usedSpace += fileRecord.byteRecord.Length + 7;
                    }
                }
                fileLoad.Close();
                // Integer division rounds down: three deleted records with 500-byte payloads give
                // 3 × 507 = 1521 bytes, and 1521 / 1024 gives 1; a total under 1024 bytes gives 0.
                return usedSpace/1024;
            }
            catch (Exception exp) 
            {
                lastError = "Unknown error while calculating unused space: \n" + exp.Message;
                return -1;
            }
        }

        /// <summary>
        /// Returns every live record of one file in file order, with payloads decrypted under the
        /// held password. It has no catch, so a read or decrypt failure reaches the caller as an
        /// exception; an empty file gives an empty array.
        /// </summary>
        public DataFileRecord[] GetAllRecords(enumDataFileType dataFileType) 
        {
            lastError = "";
            DataFileRecord fileRecord;
            ArrayList allRecords = new ArrayList();
            BinaryReader fileLoad = new BinaryReader(GetDataFile(dataFileType, FileMode.Open));
            while (fileLoad.PeekChar() != -1) 
            {
                // Decryption happens before the deleted check, so deleted records are decrypted
                // too and then dropped.
                fileRecord = ReadFileRecord(fileLoad);
                if (fileRecord.byteDeletedFlag == 0) 
                {
                    allRecords.Add(fileRecord);
                }
            }
            fileLoad.Close();
            DataFileRecord[] returnRecords = new DataFileRecord[allRecords.Count];
            allRecords.CopyTo(returnRecords);
            return returnRecords;
        }

        /// <summary>
        /// Scans from the start for the first live record with the given ID and returns it
        /// decrypted, or null if none matches. UpdateRecord marks the old copy deleted before
        /// appending, so after an update the scan finds the appended copy.
        /// </summary>
        public DataFileRecord LoadRecord(enumDataFileType dataFileType, int recordIDToFind) 
        {
            lastError = "";
            DataFileRecord fileRecord;
            BinaryReader fileLoad = new BinaryReader(GetDataFile(dataFileType, FileMode.Open));
            while (fileLoad.PeekChar() != -1) 
            {
                fileRecord = ReadFileRecord(fileLoad);
                if (recordIDToFind == fileRecord.intRecordID && 
                    fileRecord.byteDeletedFlag == 0) 
                {
                    fileLoad.Close();
                    return fileRecord; //successfull exit
                }
            }
            fileLoad.Close();
            return null; //not found exit
        }

        /// <summary>
        /// Appends one record, encrypted under the held password, to the end of the chosen file. An
        /// ID of -1 requests a new ID, one above the highest live ID; any other ID is written as
        /// given, even if a live record already uses it.
        /// </summary>
        public DataFileRecord InsertRecord(enumDataFileType dataFileType, DataFileRecord dataFileRecord) 
        {
            lastError = "";
            if (dataFileRecord.intRecordID == -1) 
            {
                // For example, live IDs 3 and 7 give 8, and an empty file gives -1 + 1 = 0.
                // Deleted records are skipped, so an ID held only by a deleted record at the top
                // can be handed out again.
                dataFileRecord.intRecordID = FindMaxID(dataFileType) + 1;
            }
            BinaryWriter fileWrite = new BinaryWriter(GetDataFile(dataFileType, FileMode.Append));
            // WriteFileRecord replaces byteRecord and intRecordLength on the passed object with
            // the ciphertext and its length, so the record returned here holds encrypted bytes,
            // not the caller's plaintext.
            WriteFileRecord(fileWrite, dataFileRecord);
            fileWrite.Close();
            return dataFileRecord;
        }

        /// <summary>
        /// Marks the live record with the same ID deleted and appends the given one, so the updated
        /// record moves to the end of the file. If no live record has that ID, it is simply
        /// inserted, and an ID of -1 gets a new ID.
        /// </summary>
        public void UpdateRecord(enumDataFileType dataFileType, DataFileRecord dataFileRecord) 
        {
            lastError = "";
            DeleteRecord(dataFileType, dataFileRecord.intRecordID);
            InsertRecord(dataFileType, dataFileRecord);
        }

        /// <summary>
        /// Marks the first live record with the given ID as deleted by rewriting it in place; its
        /// bytes stay in the file until PackDatabase removes them. A missing ID is not an error and
        /// leaves lastError empty.
        /// </summary>
        public void DeleteRecord(enumDataFileType dataFileType, int recordIDToDelete) 
        {
            lastError = "";
            // Offset where the record about to be read begins: 0 for the first record, then the
            // stream position after each record that did not match.
            long oldPosition = 0;
            DataFileRecord fileRecord;
            BinaryReader fileLoad = new BinaryReader(GetDataFile(dataFileType, FileMode.Open));
            while (fileLoad.PeekChar() != -1) 
            {
                fileRecord = ReadFileRecord(fileLoad);
                if (recordIDToDelete == fileRecord.intRecordID && 
                    fileRecord.byteDeletedFlag == 0) 
                {
                    fileLoad.Close();
                    fileRecord.byteDeletedFlag = 1; //mark for deletion
                    // The reader is closed before the file is reopened for writing, and the record
                    // is rewritten at its own start offset with the flag set to 1.
                    BinaryWriter fileWrite = new BinaryWriter(GetDataFile(dataFileType, FileMode.Open));
                    fileWrite.BaseStream.Position = oldPosition;
                    // The payload was decrypted on read and is encrypted again here; the rewrite
                    // relies on the new ciphertext having the same length as the stored one, so
                    // that the following record stays where later scans expect it.
                    WriteFileRecord(fileWrite, fileRecord);
                    fileWrite.Close();
                    return;//successfull exit
                }
                oldPosition = fileLoad.BaseStream.Position;
            }
            fileLoad.Close();
            //not found; simply exit
        }


		/// <summary>
		/// Copies the live records of one data file, still encrypted, into a PACK file beside it,
		/// then replaces the original with that file, which drops every deleted record.
		/// FileMode.CreateNew fails if a PACK file from an earlier run is present, and that failure
		/// returns false with lastError set.
		/// </summary>
		private bool PackDataFile(enumDataFileType dataFileType)
        {
            string fileName = "";
            string backupFileName = "";
            DataFileRecord fileRecord;
            lastError = "";
            try 
            {
                // Each enum value maps to its data file and a PACK name. A value outside these
                // five leaves both names empty, and the FileStream open below then throws into the
                // catch.
                switch (dataFileType) 
                {
                    case enumDataFileType.ProjectsFile: 
                    {
                        fileName = dataLocation + "\\D1";
                        backupFileName = dataLocation + "\\D1PACK";
                        break;
                    }
                    case enumDataFileType.ProjectsPlansFile: 
                    {
                        fileName = dataLocation + "\\D2";
                        backupFileName = dataLocation + "\\D2PACK";
                        break;
                    }
                    case enumDataFileType.ProjectsStatusRecordsFile: 
                    {
                        fileName = dataLocation + "\\D3";
                        backupFileName = dataLocation + "\\D3PACK";
                        break;
                    }
                    case enumDataFileType.ProjectsHours: 
                    {
                        fileName = dataLocation + "\\D4";
                        backupFileName = dataLocation + "\\D4PACK";
                        break;
                    }
                    case enumDataFileType.ProjectsRevenuesExpenses: 
                    {
                        fileName = dataLocation + "\\D5";
                        backupFileName = dataLocation + "\\D5PACK";
                        break;
                    }
                }
                FileStream fileStreamLoad = new FileStream(fileName, FileMode.Open);
                FileStream fileStreamSave = new FileStream(backupFileName, FileMode.CreateNew);
                BinaryReader fileLoad = new BinaryReader(fileStreamLoad);
                BinaryWriter fileSave = new BinaryWriter(fileStreamSave);

                while (fileLoad.PeekChar() != -1) 
                {
                    fileRecord = ReadFileRecord(fileLoad,false);
                    if (fileRecord.byteDeletedFlag == 0) 
                    {
                        WriteFileRecord(fileSave, fileRecord,false);
                    }
                }
                fileLoad.Close();
                fileSave.Close();
                fileStreamLoad.Close();
                fileStreamSave.Close();
            }
            catch (Exception exp) 
            {
                lastError = "Unknown error while packing database file:\n" + exp.Message;
                return false;
            }
            // These steps run after the try, so a failed delete or rename throws to the caller,
            // where PackDatabase's catch turns it into false.
            File.Delete(fileName);
            File.Move(backupFileName, fileName);
            return true;
        }

        /// <summary>
        /// Returns the highest ID among live records, or -1 for a file with none; payloads are not
        /// decrypted because only the header fields are needed.
        /// </summary>
        private int FindMaxID(enumDataFileType dataFileType) 
        {
            lastError = "";
            DataFileRecord fileRecord;
            int maxID = -1;
            BinaryReader fileLoad = new BinaryReader(GetDataFile(dataFileType, FileMode.Open));
            while (fileLoad.PeekChar() != -1) 
            {
                fileRecord = ReadFileRecord(fileLoad,false);
                if (fileRecord.byteDeletedFlag == 0) 
                {
                    if (fileRecord.intRecordID > maxID) 
                    {
                        maxID = fileRecord.intRecordID;
                    }
                }
            }
            fileLoad.Close();

            return maxID;
        }

        /// <summary>
        /// Opens the data file for one enum value in the given mode, from ProjectsFile as D1 to
        /// ProjectsRevenuesExpenses as D5. The caller owns the returned stream, and closing the
        /// BinaryReader or BinaryWriter wrapped around it closes the stream as well.
        /// </summary>
        private FileStream GetDataFile(enumDataFileType dataFileType, FileMode openMode)  
        {
            lastError = "";
            switch (dataFileType) 
            {
                case enumDataFileType.ProjectsFile :
                {
                    return new FileStream(dataLocation + "\\D1", openMode);
                }
                case enumDataFileType.ProjectsPlansFile :
                {
                    return new FileStream(dataLocation + "\\D2", openMode);
                }
                case enumDataFileType.ProjectsStatusRecordsFile :
                {
                    return new FileStream(dataLocation + "\\D3", openMode);
                }
                case enumDataFileType.ProjectsHours :
                {
                    return new FileStream(dataLocation + "\\D4", openMode);
                }
                case enumDataFileType.ProjectsRevenuesExpenses :
                {
                    return new FileStream(dataLocation + "\\D5", openMode);
                }
            }
            // Returned for a value outside the five; wrapping it in a BinaryReader or BinaryWriter
            // then throws.
            return null;
        }

        /// <summary>
        /// Reads one record: a deleted-flag byte, a four-byte ID, a two-byte length, then that many
        /// payload bytes.
        /// </summary>
        private DataFileRecord ReadFileRecord(BinaryReader r)
        {
            lastError = "";
            DataFileRecord readRecord = new DataFileRecord();
            readRecord.byteDeletedFlag = r.ReadByte();
            readRecord.intRecordID = r.ReadInt32();
            // The length is an unsigned 16-bit field kept in a short, so a payload it describes
            // holds at most 65535 bytes; a longer one is refused when written. This overload
            // decrypts with the current password and then replaces intRecordLength with the
            // plaintext length, so the returned length no longer matches the bytes on disk.
            readRecord.intRecordLength = r.ReadInt16();
            readRecord.byteRecord = r.ReadBytes((ushort)readRecord.intRecordLength);
			readRecord.byteRecord = Crypto.Decrypt(dataPassword, readRecord.byteRecord);
            readRecord.intRecordLength = (short)readRecord.byteRecord.Length;
            return readRecord;
        }

        /// <summary>
        /// Same record read with decryption optional. With false, the payload and its on-disk
        /// length come back as stored, which lets backup, packing and scans copy or inspect records
        /// without decrypting them.
        /// </summary>
        private DataFileRecord ReadFileRecord(BinaryReader r, bool decryptData)
        {
            lastError = "";
            DataFileRecord readRecord = new DataFileRecord();
            readRecord.byteDeletedFlag = r.ReadByte();
            readRecord.intRecordID = r.ReadInt32();
            readRecord.intRecordLength = r.ReadInt16();
            // If the file ends inside the payload, ReadBytes returns a shorter array while the
            // length field still shows the stored count.
            readRecord.byteRecord = r.ReadBytes((ushort)readRecord.intRecordLength);
            if (decryptData)
            {
                readRecord.byteRecord = Crypto.Decrypt(dataPassword, readRecord.byteRecord);
                readRecord.intRecordLength = (short)readRecord.byteRecord.Length;
            }
            return readRecord;
        }

		/// <summary>
		/// Same as the decrypting read, but decrypts with the given password instead of the held
		/// one.
		/// </summary>
		private DataFileRecord ReadFileRecord(BinaryReader r, string newPassword)
		{
			lastError = "";
			DataFileRecord readRecord = new DataFileRecord();
			readRecord.byteDeletedFlag = r.ReadByte();
			readRecord.intRecordID = r.ReadInt32();
			readRecord.intRecordLength = r.ReadInt16();
			readRecord.byteRecord = r.ReadBytes((ushort)readRecord.intRecordLength);
			readRecord.byteRecord = Crypto.Decrypt(newPassword, readRecord.byteRecord);
			readRecord.intRecordLength = (short)readRecord.byteRecord.Length;
			return readRecord;
		}

        /// <summary>
        /// Encrypts the payload with the held password, sets the length from the ciphertext, and
        /// writes the four fields in the order the reads expect. It changes byteRecord and
        /// intRecordLength on the passed record.
        /// </summary>
        private void WriteFileRecord(BinaryWriter w, DataFileRecord dataFileRecord)
        {
            lastError = "";
            dataFileRecord.byteRecord = Crypto.Encrypt(dataPassword, dataFileRecord.byteRecord);
            // checked throws OverflowException for ciphertext over 65535 bytes. Lengths from 32768
            // to 65535 are stored as negative shorts: 40000 becomes -25536 and reads back as 40000
            // through the ushort cast.
            dataFileRecord.intRecordLength = (short)checked((ushort)dataFileRecord.byteRecord.Length);
            w.Write(dataFileRecord.byteDeletedFlag);
            w.Write(dataFileRecord.intRecordID);
            w.Write(dataFileRecord.intRecordLength);
            w.Write(dataFileRecord.byteRecord);
        }

        /// <summary>
        /// With encryptData false, the record is written exactly as given, so intRecordLength must
        /// already equal the length of byteRecord, as it does for records read with decryption off.
        /// </summary>
        private void WriteFileRecord(BinaryWriter w, DataFileRecord dataFileRecord, bool encryptData)
        {
            lastError = "";
            if (encryptData)
            {
                dataFileRecord.byteRecord = Crypto.Encrypt(dataPassword, dataFileRecord.byteRecord);
                dataFileRecord.intRecordLength = (short)checked((ushort)dataFileRecord.byteRecord.Length);
            }
            // The field order and sizes here match every ReadFileRecord overload, so records
            // written by any write overload can be read by any read overload.
            w.Write(dataFileRecord.byteDeletedFlag);
            w.Write(dataFileRecord.intRecordID);
            w.Write(dataFileRecord.intRecordLength);
            w.Write(dataFileRecord.byteRecord);
        }

		/// <summary>
		/// Same as the encrypting write, but uses the given password; ChangePassword uses it to
		/// write records under the new password while dataPassword still holds the old one.
		/// </summary>
		private void WriteFileRecord(BinaryWriter w, DataFileRecord dataFileRecord, string newPassword)
		{
			lastError = "";
			dataFileRecord.byteRecord = Crypto.Encrypt(newPassword, dataFileRecord.byteRecord);
			dataFileRecord.intRecordLength = (short)checked((ushort)dataFileRecord.byteRecord.Length);
			w.Write(dataFileRecord.byteDeletedFlag);
			w.Write(dataFileRecord.intRecordID);
			w.Write(dataFileRecord.intRecordLength);
			w.Write(dataFileRecord.byteRecord);
		}

        /// <summary>
        /// Numbers the five data files; GetDataFile and PackDataFile map each value N to file DN.
        /// </summary>
        public enum enumDataFileType 
        {
            ProjectsFile = 1,
            ProjectsPlansFile = 2,
            ProjectsStatusRecordsFile = 3,
            ProjectsHours = 4,
            ProjectsRevenuesExpenses = 5

        }
    }
}
