/*
 * Wraps a lazily created QLM.LicenseValidator behind the base license protector's overrides, and
 * keeps the key pair it uses in the current-user registry. LoadKeys is the common way to read that
 * pair: it asks the validator first, then falls back to registry values. CheckLicense works out
 * licenseStatus and remainingDays once and caches them through isChecked. Every method that
 * changes the stored keys resets isChecked, so the next status or days query computes them again.
 * When no usable key is loaded, IsValid looks for one in an XML data file, in user and machine
 * registry values and in a library-stored key, then activates it through ValidateKey or
 * ValidateKeyAndName.
 */
using System;
using Licensing;
using System.IO;
using log4net;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Zaltenor.Toys;
using QLM;
using System.Data;

namespace App.Export
{
	internal class LicenseProtector : global::Licensing.LicenseProtector
	{
		private const string PidKeyValueName = "PIDKEY";

		private const string SerialValueName = "Serial";

		/// <summary>
		/// Created on first use by the Validator getter; all validator calls except the one log
		/// line in CheckLicense go through that getter.
		/// </summary>
		private QLM.LicenseValidator validator;

		/// <summary>
		/// Set only by CheckLicense, and only when the validator call there succeeds; otherwise it
		/// keeps its previous value.
		/// </summary>
		private int remainingDays;

		/// <summary>
		/// Cache flag for CheckLicense: while true, CheckLicense returns at once and the cached
		/// status and days are served.
		/// </summary>
		private bool isChecked;

		/// <summary>
		/// Win32 call that adds a directory to the native DLL search path, so the validator's
		/// native dependencies can load from that folder when the getter retries construction.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "SetDllDirectory", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetDllDirectory(string path);

		/// <summary>
		/// Tries up to three times to construct the validator. The first try uses the default
		/// search path. The second adds a subfolder of Common Program Files to the DLL search path.
		/// The third adds the folder from LicenseHelper.vc(). Failures in the first two are only
		/// logged. A failure in the third is rethrown. If the folders do not exist, no exception
		/// occurs and the getter returns null.
		/// </summary>
		internal QLM.LicenseValidator Validator
		{
			get
			{
				Exception ex;
				bool flag = this.validator == null;
				if (flag)
				{
					try
					{
						this.validator = new QLM.LicenseValidator();
					}
					catch (Exception ex3)
					{
						Exception ex2 = ex3;
						LicenseProtector.log.Error(UiStrings.rz(), ex2);
					}
					bool flag3 = this.validator == null;
					if (flag3)
					{
						try
						{
							// Only tried if the plain construction above left the field null.
							string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), UiStrings.SA());
							bool flag4 = Directory.Exists(path);
							if (flag4)
							{
								LicenseProtector.SetDllDirectory(path);
								this.validator = new QLM.LicenseValidator();
							}
						}
						catch (Exception ex4)
						{
							ex = ex4;
							LicenseProtector.log.Error(UiStrings.Sa(), ex);
						}
					}
					bool flag6 = this.validator == null;
					if (flag6)
					{
						try
						{
							string text = LicenseHelper.vc();
							LicenseProtector.log.Debug(UiStrings.SB() + text);
							bool flag7 = Directory.Exists(text);
							if (flag7)
							{
								LicenseProtector.SetDllDirectory(text);
								this.validator = new QLM.LicenseValidator();
							}
						}
						catch (Exception ex5)
						{
							ex = ex5;
							LicenseProtector.log.Error(UiStrings.Sb(), ex);
							throw ex;
						}
					}
				}
				return this.validator;
			}
		}

		/// <summary>
		/// Reads the cached status, computing it first if isChecked is false.
		/// </summary>
		internal override LicenseStatus GetLicenseStatus()
		{
			LicenseProtector.log.Debug(UiStrings.SC());
			this.CheckLicense();
			LicenseProtector.log.Debug(UiStrings.Sc());
			return this.licenseStatus;
		}

		internal override int GetDaysLeft()
		{
			this.CheckLicense();
			return this.remainingDays;
		}

		/// <summary>
		/// Returns false when the key is missing, the value is not a string, or the value does not
		/// parse. For example, a null value makes bool.Parse throw, and the empty catch turns that
		/// into false.
		/// </summary>
		internal bool ReadStoredFlag()
		{
			bool result = false;
			string name = UiStrings.bm() + Path.Combine(Application.CompanyName, Application.ProductName);
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name, false);
			bool flag = registryKey != null;
			if (flag)
			{
				object value = registryKey.GetValue(UiStrings.SD(), UiStrings.Sd());
				try
				{
					result = bool.Parse(value as string);
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Stores value.ToString(), which is "True" or "False", the form bool.Parse in
		/// ReadStoredFlag reads back.
		/// </summary>
		internal void WriteStoredFlag(bool value)
		{
			RegistryKey registryKey = null;
			try
			{
				registryKey = LicenseProtector.OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
				registryKey.SetValue(UiStrings.SD(), value.ToString());
			}
			finally
			{
				bool flag = registryKey != null;
				if (flag)
				{
					registryKey.Close();
				}
			}
		}

		/// <summary>
		/// Returns the first value LoadKeys fills, the key, not the second.
		/// </summary>
		internal override string GetStatusMessage()
		{
			string result = string.Empty;
			string empty = string.Empty;
			this.LoadKeys(ref result, ref empty);
			return result;
		}

		internal override string GetSerialKey()
		{
			return QLM.LicenseValidator.k();
		}

		/// <summary>
		/// Returns the second value LoadKeys fills, the userKey.
		/// </summary>
		internal override string GetCustomerName()
		{
			string empty = string.Empty;
			string result = string.Empty;
			this.LoadKeys(ref empty, ref result);
			return result;
		}

		internal int GetValidatorStatus()
		{
			return this.Validator.E();
		}

		/// <summary>
		/// Checks the loaded key with the validator, using userKey when the key is empty. It
		/// returns that call's result, except that a failure with an empty userKey counts as
		/// success. On success it clears the stored keys, drops the cache and recomputes the
		/// status. The text the call returns is shown in a message box only when its second output
		/// is true and silent is false.
		/// </summary>
		internal override bool ValidateOnline(bool silent = false)
		{
			string text = string.Empty;
			string empty = string.Empty;
			this.LoadKeys(ref text, ref empty);
			bool flag = string.IsNullOrEmpty(text);
			if (flag)
			{
				text = empty;
			}
			string text2;
			bool flag2;
			bool flag3 = this.Validator.A(text, out text2, out flag2);
			LicenseProtector.log.DebugFormat(UiStrings.SE(), text2);
			// Example: the validator returns false and userKey is "", so the result is forced to
			// true.
			bool flag4 = !flag3 && string.IsNullOrEmpty(empty);
			if (flag4)
			{
				flag3 = true;
			}
			bool flag5 = flag3;
			if (flag5)
			{
				this.ClearStoredKeys();
				this.isChecked = false;
				this.CheckLicense();
			}
			bool flag6 = flag2 && !silent;
			if (flag6)
			{
				MessageBox.Show(text2);
			}
			string text3 = string.Format(UiStrings.Se(), new object[]
			{
				flag3.ToString(),
				text2,
				text,
				empty
			});
			LicenseProtector.log.Debug(text3);
			return flag3;
		}

		/// <summary>
		/// Activates through the validator. On success it stores the key with the ComputerKey of
		/// the activation result as userKey, then recomputes the status. Otherwise it throws
		/// ProtectorException, so a normal return is always true. An ActivationException is logged
		/// and rethrown wrapped in ProtectorException.
		/// </summary>
		internal override bool ValidateKey(string key)
		{
			bool result = false;
			try
			{
				ActivationResult activation = this.Validator.C(key);
				bool flag = activation.C();
				if (flag)
				{
					this.StoreKeys(key, activation.b().ComputerKey);
					LicenseProtector.log.Debug(string.Format(UiStrings.SF(), key, Environment.MachineName, activation.B()));
					this.isChecked = false;
					this.CheckLicense();
					result = true;
				}
				else
				{
					string text = string.Format(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Key__0__activation_failed_for__1____2_, key, Environment.MachineName, activation.B());
					LicenseProtector.log.Debug(text);
					throw new ProtectorException(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, text);
				}
			}
			catch (ActivationException a)
			{
				LicenseProtector.log.Error(a.ToString(), a);
				throw new ProtectorException(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, a);
			}
			return result;
		}

		/// <summary>
		/// Success needs both a true result from the validator and needsOnlineActivation cleared to
		/// false through the ref argument. Any other outcome throws ProtectorException, with a
		/// separate message when online activation is still needed. Unlike ValidateKey, it only
		/// resets isChecked, so the status is recomputed on the next query rather than here.
		/// </summary>
		internal override bool ValidateKeyAndName(string key, string userKey)
		{
			bool result = false;
			try
			{
				// Starts true so that, unless the validator clears it, the call is treated as
				// needing online activation.
				bool needsOnlineActivation = true;
				bool flag = this.Validator.A(key, userKey, ref needsOnlineActivation) && !needsOnlineActivation;
				if (flag)
				{
					this.StoreKeys(key, userKey);
					LicenseProtector.log.Debug(string.Format(UiStrings.Sf(), key, this.GetSerialKey()));
					this.isChecked = false;
					result = true;
				}
				else
				{
					string text;
					if (needsOnlineActivation)
					{
						text = string.Format(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Online_activation_is_needed_for_key__0_, key);
						LicenseProtector.log.Debug(text);
						throw new ProtectorException(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, text);
					}
					string text2 = string.Format(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Key__0__validation_failed_for__1_, key, this.GetSerialKey());
					LicenseProtector.log.Debug(text2);
					throw new ProtectorException(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, text2);
				}
			}
			catch (ActivationException a)
			{
				LicenseProtector.log.Error(a.ToString(), a);
				throw new ProtectorException(Zaltenor.MailDex.Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, a);
			}
			return result;
		}

		/// <summary>
		/// Same check and the same empty-userKey rule as ValidateOnline. It has no side effects: no
		/// keys are cleared, the status is not recomputed and no message is shown.
		/// </summary>
		internal bool CheckKeysValid()
		{
			string text = string.Empty;
			string empty = string.Empty;
			this.LoadKeys(ref text, ref empty);
			bool flag = string.IsNullOrEmpty(text);
			if (flag)
			{
				text = empty;
			}
			string text2;
			bool flag2;
			bool flag3 = this.Validator.A(text, out text2, out flag2);
			bool flag4 = !flag3 && string.IsNullOrEmpty(empty);
			if (flag4)
			{
				flag3 = true;
			}
			LicenseProtector.log.Debug(string.Format(UiStrings.Se(), new object[]
			{
				flag3.ToString(),
				text2,
				text,
				empty
			}));
			return flag3;
		}

		/// <summary>
		/// Starts in the same state CheckLicense assigns when validation fails.
		/// </summary>
		private LicenseStatus licenseStatus = LicenseStatus.B;

		public LicenseProtector()
		{
			// isChecked is always false at this point, since nothing has run yet.
			LicenseProtector.log.Debug(string.Format(UiStrings.SG(), this.isChecked));
		}

		internal static bool Is64BitProcess
		{
			get
			{
				return IntPtr.Size == 8;
			}
		}

		/// <summary>
		/// Returns null when the file is absent. Returns an empty string when the data set name or
		/// table does not match. Otherwise it reads the key from the first row, sets the marker
		/// column named by UiStrings.SI() to UiStrings.Si(), adding the column if needed, and
		/// writes the file back. ReadXml runs outside the try, so its exceptions reach the caller.
		/// A DBNull key cell throws on the cast, is logged, and leaves the result empty.
		/// </summary>
		private string ReadKeyFromDataFile()
		{
			string text = string.Empty;
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			string path = Path.Combine(Folders.CommonDataFolder, UiStrings.Sg());
			bool flag = !File.Exists(path);
			string result;
			if (flag)
			{
				result = null;
			}
			else
			{
				DataSet dataSet = new DataSet();
				dataSet.ReadXml(path, XmlReadMode.InferSchema);
				try
				{
					bool flag2 = dataSet != null && dataSet.DataSetName == UiStrings.SH();
					if (flag2)
					{
						DataTable dataTable = dataSet.Tables[UiStrings.bQ()];
						bool flag3 = dataTable != null && dataTable.Rows.Count > 0;
						if (flag3)
						{
							DataRow dataRow = dataTable.Rows[0];
							text = (string)dataRow[UiStrings.Sh()];
							bool flag4 = dataTable.Columns.IndexOf(UiStrings.SI()) == -1;
							if (flag4)
							{
								dataTable.Columns.Add(UiStrings.SI());
							}
							dataRow[UiStrings.SI()] = UiStrings.Si();
							dataSet.WriteXml(path, XmlWriteMode.IgnoreSchema);
						}
					}
				}
				catch (Exception ex)
				{
					Exception ex2 = ex;
					LicenseProtector.log.Error(ex2.Message, ex2);
				}
				result = text;
			}
			return result;
		}

		/// <summary>
		/// True only when the file exists, its data set name and table match, the first row has the
		/// marker column, and that column equals UiStrings.Si(), the value ReadKeyFromDataFile
		/// writes. Exceptions from ReadXml or from the cast are not caught here.
		/// </summary>
		private bool IsDataFileActivated()
		{
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), UiStrings.kI() + Application.ProductName + UiStrings.SJ());
			bool flag = !File.Exists(path);
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				bool flag2 = false;
				DataSet dataSet = new DataSet();
				dataSet.ReadXml(path);
				bool flag3 = dataSet != null && dataSet.DataSetName == UiStrings.SH();
				if (flag3)
				{
					DataTable dataTable = dataSet.Tables[UiStrings.bQ()];
					bool flag4 = dataTable != null && dataTable.Rows.Count > 0;
					if (flag4)
					{
						DataRow dataRow = dataTable.Rows[0];
						bool flag5 = dataTable.Columns.IndexOf(UiStrings.SI()) > -1;
						if (flag5)
						{
							bool flag6 = (string)dataRow[UiStrings.SI()] == UiStrings.Si();
							if (flag6)
							{
								flag2 = true;
							}
							else
							{
								flag2 = false;
							}
						}
					}
				}
				result = flag2;
			}
			return result;
		}

		/// <summary>
		/// If the validator call returns false, needsOnlineActivation is forced back to true, so
		/// the key goes through ValidateKey. Otherwise ValidateKeyAndName is used with an empty
		/// userKey. Both throw on failure, so a return means success. The marker value is written
		/// to regKey only when regKey is not null. Callers that pass null get no mark.
		/// </summary>
		private bool ActivateAndMark(string key, RegistryKey regKey)
		{
			bool needsOnlineActivation = true;
			bool flag = !this.Validator.A(key, string.Empty, ref needsOnlineActivation);
			if (flag)
			{
				needsOnlineActivation = true;
			}
			bool flag2 = needsOnlineActivation ? this.ValidateKey(key) : this.ValidateKeyAndName(key, string.Empty);
			bool flag3 = flag2 && regKey != null;
			bool result;
			if (flag3)
			{
				regKey.SetValue(UiStrings.SI(), UiStrings.Si());
				result = flag2;
			}
			else
			{
				result = flag2;
			}
			return result;
		}

		/// <summary>
		/// Returns true at once when LoadKeys yields a key other than DefaultKeyProvider.A().
		/// Otherwise it recovers a key in this order: the data-file marker, the data-file key, the
		/// user registry marker, the user registry values, the library-stored key, then the machine
		/// registry values. Every exception is logged. When nothing is found or an exception is
		/// caught, control reaches the final return true.
		/// </summary>
		internal override bool IsValid()
		{
			this.Validator.A(true);
			string text = string.Empty;
			string empty = string.Empty;
			this.LoadKeys(ref text, ref empty);
			bool flag = string.IsNullOrEmpty(text) || text == DefaultKeyProvider.A();
			if (flag)
			{
				LicenseProtector.log.Debug(UiStrings.Sj());
				try
				{
					// Still null here, so a key activated from the data file in this block is not
					// marked in the registry.
					RegistryKey regKey = null;
					try
					{
						bool flag2 = this.IsDataFileActivated();
						if (flag2)
						{
							return true;
						}
						text = this.ReadKeyFromDataFile();
						bool flag3 = !string.IsNullOrEmpty(text);
						if (flag3)
						{
							return this.ActivateAndMark(text, regKey);
						}
					}
					catch (Exception ex)
					{
						Exception ex2 = ex;
						LicenseProtector.log.Error(ex2);
					}
					// Skipped when a data-file key was found but its activation threw, so the
					// registry is not searched in that case.
					bool flag4 = string.IsNullOrEmpty(text);
					if (flag4)
					{
						string text2 = UiStrings.bm() + Path.Combine(Application.CompanyName, Application.ProductName);
						// OpenUserKey may switch text2 to the previous product's path. The later
						// CreateSubKey and LocalMachine lookups then use that path too.
						regKey = this.OpenUserKey(ref text2);
						bool flag5 = regKey == null;
						if (flag5)
						{
							try
							{
								regKey = Registry.CurrentUser.CreateSubKey(text2);
							}
							catch (Exception ex3)
							{
								Exception ex4 = ex3;
								LicenseProtector.log.Error(UiStrings.SK(), ex4);
							}
						}
						bool flag6 = regKey != null;
						if (flag6)
						{
							// Any non-empty marker value in the user key counts as already
							// activated.
							bool flag7 = !string.IsNullOrEmpty(regKey.GetValue(UiStrings.SI(), UiStrings.W()) as string);
							if (flag7)
							{
								return true;
							}
							text = this.ReadKeyFromDataFile();
							bool flag8 = string.IsNullOrEmpty(text);
							if (flag8)
							{
								text = (regKey.GetValue(UiStrings.Sh(), UiStrings.W()) as string);
							}
							bool flag9 = string.IsNullOrEmpty(text);
							if (flag9)
							{
								text = (regKey.GetValue(UiStrings.Sk(), UiStrings.W()) as string);
							}
							bool flag10 = string.IsNullOrEmpty(text);
							if (flag10)
							{
								// Reached only when the data file and both user registry values
								// give nothing. The library-stored key is activated with the same
								// online-or-offline choice as ActivateAndMark, but no marker is
								// written.
								text = LicenseProtector.LicenseConfig.ReadStoredKey();
								bool flag11 = !string.IsNullOrEmpty(text);
								if (flag11)
								{
									bool flag12 = true;
									bool notValidated = !this.Validator.A(text, string.Empty, ref flag12);
									if (notValidated)
									{
										flag12 = true;
									}
									return flag12 ? this.ValidateKey(text) : this.ValidateKeyAndName(text, string.Empty);
								}
							}
							else
							{
								bool flag13 = !string.IsNullOrEmpty(text);
								if (flag13)
								{
									return this.ActivateAndMark(text, regKey);
								}
							}
						}
						bool flag14 = regKey == null;
						if (flag14)
						{
							try
							{
								regKey = Registry.CurrentUser.CreateSubKey(text2);
							}
							catch (Exception ex5)
							{
								Exception ex6 = ex5;
								LicenseProtector.log.Error(UiStrings.SL(), ex6);
							}
						}
						// The key found in the machine hive is activated with the user key as
						// regKey, so the marker goes into the current-user hive.
						RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(text2);
						bool flag15 = registryKey != null;
						if (flag15)
						{
							text = this.ReadKeyFromDataFile();
							bool flag16 = string.IsNullOrEmpty(text);
							if (flag16)
							{
								text = (registryKey.GetValue(UiStrings.Sh(), UiStrings.W()) as string);
							}
							bool flag17 = string.IsNullOrEmpty(text);
							if (flag17)
							{
								text = (registryKey.GetValue(UiStrings.Sk(), UiStrings.W()) as string);
							}
							bool flag18 = !string.IsNullOrEmpty(text);
							if (flag18)
							{
								return this.ActivateAndMark(text, regKey);
							}
						}
					}
				}
				catch (Exception ex7)
				{
					Exception ex8 = ex7;
					LicenseProtector.log.Error(UiStrings.Sl(), ex8);
				}
			}
			return true;
		}

		/// <summary>
		/// Opens the user key for writing. If that fails or the key is missing, it tries the same
		/// path under AppContext.PreviousProductName and, on success, rewrites registryLocation so
		/// the caller uses that path afterwards. Returns null when neither key exists.
		/// </summary>
		private RegistryKey OpenUserKey(ref string registryLocation)
		{
			RegistryKey result = null;
			try
			{
				result = Registry.CurrentUser.OpenSubKey(registryLocation, true);
			}
			catch (Exception ex)
			{
				Exception ex2 = ex;
				LicenseProtector.log.Error(UiStrings.SM(), ex2);
			}
			bool flag = result == null;
			if (flag)
			{
				string text = UiStrings.bm() + Path.Combine(Application.CompanyName, Zaltenor.MailDex.AppContext.PreviousProductName);
				try
				{
					result = Registry.CurrentUser.OpenSubKey(text, true);
					bool flag2 = result != null;
					if (flag2)
					{
						registryLocation = text;
					}
				}
				catch (Exception ex3)
				{
					Exception ex4 = ex3;
					LicenseProtector.log.Error(UiStrings.SM(), ex4);
				}
			}
			return result;
		}

		/// <summary>
		/// Runs once until isChecked is reset. An ActivationException counts as a failed
		/// validation, and its whole inner-exception chain is logged. When the validator call
		/// succeeds, remainingDays comes from Validator.I(). Status is LicenseStatus.a when the ref
		/// result is true or Validator.H() is true, otherwise LicenseStatus.A. Failure gives
		/// LicenseStatus.B. isChecked is set even after a failure, so a failure is cached too.
		/// </summary>
		private void CheckLicense()
		{
			LicenseProtector.log.Debug(string.Format(UiStrings.Sm(), this.isChecked));
			bool flag = this.isChecked;
			if (flag)
			{
				return;
			}
			// Starts true. The validator call may change it through the ref argument, and it then
			// picks between the two success statuses.
			bool result = true;
			bool flag2 = false;
			string keyCode = string.Empty;
			string userKey = string.Empty;
			try
			{
				LicenseProtector.log.DebugFormat(UiStrings.SN(), new object[0]);
				this.LoadKeys(ref keyCode, ref userKey);
				LicenseProtector.log.DebugFormat(UiStrings.Sn(), new object[0]);
				flag2 = this.Validator.A(ref result, keyCode, userKey);
				LicenseProtector.log.DebugFormat(UiStrings.SO(), flag2);
				// Uses the field directly; the Validator getter on the line before has already
				// filled it.
				LicenseProtector.log.Debug(QLM.LicenseValidator.A(UiStrings.So(), string.IsNullOrEmpty(userKey) ? keyCode : userKey, this.validator.J(), this.validator.i()));
			}
			catch (ActivationException msg)
			{
				flag2 = false;
				string text = string.Format(UiStrings.SP(), msg.Message, msg.ToString());
				for (Exception ex = msg.InnerException; ex != null; ex = ex.InnerException)
				{
					text += string.Format(UiStrings.Sp(), ex.ToString());
				}
				LicenseProtector.log.Error(text, msg);
			}
			LicenseProtector.log.Debug(string.Format(UiStrings.SQ(), new object[]
			{
				flag2,
				result,
				this.validator.H(),
				QLM.LicenseValidator.L(),
				QLM.LicenseValidator.l(),
				keyCode,
				userKey
			}));
			bool flag3 = flag2;
			if (flag3)
			{
				this.remainingDays = this.Validator.I();
				bool flag4 = result;
				if (flag4)
				{
					this.licenseStatus = LicenseStatus.a;
				}
				else
				{
					bool flag5 = this.Validator.H();
					if (flag5)
					{
						this.licenseStatus = LicenseStatus.a;
					}
					else
					{
						this.licenseStatus = LicenseStatus.A;
					}
				}
			}
			else
			{
				this.licenseStatus = LicenseStatus.B;
			}
			this.isChecked = true;
			LicenseProtector.log.Debug(UiStrings.Sq());
		}

		/// <summary>
		/// True when the set bits of one value are a subset of the other's. For example, 4 and 6
		/// give 4 &amp; 6 = 4, equal to currentValue, so true. 5 and 6 give 4, equal to neither, so
		/// false. Either value being 0 also gives true.
		/// </summary>
		private bool MatchesFlags(int currentValue, int checkValue)
		{
			bool result;
			if ((currentValue & checkValue) == currentValue || (currentValue & checkValue) == checkValue)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns null when the machine-hive key does not exist.
		/// </summary>
		private static RegistryKey OpenMachineKey(RegistryKeyPermissionCheck permissions)
		{
			string name = UiStrings.bm() + Path.Combine(Application.CompanyName, Application.ProductName);
			return Registry.LocalMachine.OpenSubKey(name, permissions);
		}

		/// <summary>
		/// Falls back to CreateSubKey, which returns a writable key, when the open fails. An
		/// exception from CreateSubKey reaches the caller.
		/// </summary>
		private static RegistryKey OpenOrCreateUserKey(RegistryKeyPermissionCheck permissions)
		{
			RegistryKey registryKey = null;
			string name = UiStrings.bm() + Path.Combine(Application.CompanyName, Application.ProductName);
			registryKey = Registry.CurrentUser.OpenSubKey(name, permissions);
			bool flag = registryKey == null;
			if (flag)
			{
				registryKey = Registry.CurrentUser.CreateSubKey(name);
			}
			return registryKey;
		}

		/// <summary>
		/// Hands the pair to the validator first, then writes it to the user registry values that
		/// LoadKeys reads as its SR and Sr fallbacks. The key is closed even if a write throws.
		/// </summary>
		internal void StoreKeys(string key, string userKey)
		{
			this.Validator.A(key, userKey);
			RegistryKey registryKey = LicenseProtector.OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
			try
			{
				registryKey.SetValue(UiStrings.SR(), key);
				registryKey.SetValue(UiStrings.Sr(), userKey);
			}
			finally
			{
				registryKey.Close();
			}
		}

		/// <summary>
		/// DeleteValue with false does not throw when a value is already missing, so clearing twice
		/// is harmless.
		/// </summary>
		internal void ClearStoredKeys()
		{
			this.Validator.c();
			RegistryKey registryKey = LicenseProtector.OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
			bool flag = registryKey != null;
			if (flag)
			{
				registryKey.DeleteValue(UiStrings.SR(), false);
				registryKey.DeleteValue(UiStrings.Sr(), false);
			}
		}

		internal void DeactivateValidator()
		{
			this.Validator.G();
		}

		/// <summary>
		/// Keeps the validator's values when both are non-empty. Otherwise it falls back only if
		/// the current-user key exists. The key is read from the SS value, then the SR value, then
		/// the machine hive's SR value. userKey is read from the Sr value. Each fallback overwrites
		/// its argument only when it finds a non-empty value. For example, a validator key with an
		/// empty userKey still runs the fallback, and the registry key value can replace the
		/// validator's key.
		/// </summary>
		internal void LoadKeys(ref string key, ref string userKey)
		{
			this.Validator.A(ref key, ref userKey);
			bool flag = !string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(userKey);
			if (!flag)
			{
				string text = string.Empty;
				string name = UiStrings.bm() + Path.Combine(Application.CompanyName, Application.ProductName);
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name);
				bool flag2 = registryKey != null;
				if (flag2)
				{
					text = (registryKey.GetValue(UiStrings.SS(), UiStrings.W()) as string);
					bool flag3 = !string.IsNullOrEmpty(text);
					if (flag3)
					{
						key = text;
					}
					else
					{
						RegistryKey registryKey2 = LicenseProtector.OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
						text = (registryKey2.GetValue(UiStrings.SR()) as string);
						bool flag4 = !string.IsNullOrEmpty(text);
						if (flag4)
						{
							key = text;
						}
						else
						{
							LicenseProtector.log.Debug(UiStrings.Ss());
							registryKey2 = LicenseProtector.OpenMachineKey(RegistryKeyPermissionCheck.ReadSubTree);
							LicenseProtector.log.DebugFormat(UiStrings.ST(), registryKey2);
							bool flag5 = registryKey2 != null;
							if (flag5)
							{
								text = (registryKey2.GetValue(UiStrings.SR()) as string);
								bool flag6 = !string.IsNullOrEmpty(text);
								if (flag6)
								{
									key = text;
								}
							}
						}
					}
					text = (registryKey.GetValue(UiStrings.Sr(), UiStrings.W()) as string);
					bool flag7 = !string.IsNullOrEmpty(text);
					if (flag7)
					{
						userKey = text;
					}
				}
			}
		}

		/// <summary>
		/// Shared by every instance and by the nested LicenseConfig.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LicenseProtector));

		/// <summary>
		/// Holds a standalone way to read a key stored by the licensing library, used by IsValid as
		/// its next-to-last source.
		/// </summary>
		private class LicenseConfig
		{
			private const string WebServiceUrl = "https://license.example/qlmwebservice/qlmservice.asmx";

			private const string ProductGuid = "{PRODUCT-GUID-PLACEHOLDER}";

			private const string ProductName = "MailDex";

			private const int ProductId = 11;

			private const int MajorVersion = 2;

			private const int MinorVersion = 0;

			private const string FirstKeyGuid = "{KEY-GUID-PLACEHOLDER-1}";

			private const string SecondKeyGuid = "{KEY-GUID-PLACEHOLDER-2}";

			/// <summary>
			/// Builds a QlmLicense configured for per-machine key storage and asks it for stored
			/// keys. Returns the first key when ReadKeys reports success, otherwise null; the
			/// second key is discarded.
			/// </summary>
			internal static string ReadStoredKey()
			{
				QlmLicenseLib.QlmLicense qlmLicense = new QlmLicenseLib.QlmLicense();
				qlmLicense.DefineProduct(11, UiStrings.TQ(), 2, 0, UiStrings.T(), UiStrings.t());
				qlmLicense.CommunicationEncryptionKey = UiStrings.r();
				qlmLicense.DefaultWebServiceUrl = UiStrings.S();
				qlmLicense.StoreKeysOptions = QlmLicenseLib.EStoreKeysOptions.EStoreKeysPerMachine;
				LicenseProtector.log.DebugFormat(UiStrings.Tq(), qlmLicense.StoreKeysOptions);
				qlmLicense.PublicKey = UiStrings.U();
				string text = UiStrings.W();
				string text2 = UiStrings.W();
				if (qlmLicense.ReadKeys(ref text, ref text2))
				{
					return text;
				}
				return null;
			}

			public LicenseConfig()
			{
			}
		}
	}
}
