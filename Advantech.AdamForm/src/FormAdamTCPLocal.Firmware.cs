/*
 * Handles firmware upgrades for the form. The upgrade button picks an upgrade routine from the
 * device's DeviceID bytes, its hardware type and the firmware version it reports. The 5000 TCP
 * routine checks the chosen image's trailer and embedded module name, verifies the password, can
 * send an init command, then sends "$01D\r" and runs a download dialog. The older 6000 TCP routine
 * backs up the stock image, rebuilds it with RebuildFirmware (patching in HTML and JAR files and
 * recomputing the GetChecksum trailer) and downloads it. All routines read paths from txtFirmware,
 * txtHtml and txtJar and act on the device at adamList[m_iIndex].
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Advantech.Graph;
using System.Collections.Generic;
using Advantech.Adam;

namespace Advantech.AdamForm
{
	public partial class FormAdamTCPLocal : System.Windows.Forms.Form {
	
		/// <summary>
		/// Upgrade button handler. After a Yes/No confirmation it sends the selected device to one
		/// upgrade routine based on DeviceID[0] and DeviceID[1]: 0x50 is the 5000 TCP path, and
		/// 0x60 with several second bytes are the 6000 families. Most 6000 branches also look at
		/// the chosen file's extension and size and at the firmware version the device reports
		/// before choosing a routine.
		/// </summary>
		private void btnUpgrade_Click(object sender, EventArgs e) {
			
			string	szPromptTitle	= "Download file(s)?";
			string	szTitle			= "Confirm";
			MessageBoxButtons	mbButtons	= MessageBoxButtons.YesNo;
			string	szVersion;
			string	szModuleType;
			float	fVersion		= (float)0.0;
			int		iBuildNum		= 0;

			if (MessageBox.Show(this, szPromptTitle, szTitle, mbButtons, MessageBoxIcon.Question) == DialogResult.Yes) {
				
				// A true result from UpgradeDownloadFile ends the click here, so none of the
				// device-specific routines below run.
				if (UpgradeDownloadFile()) {
					return;
				}
				AdamInformation	adamInfo	= (AdamInformation)adamList[m_iIndex];
				if (adamInfo.DeviceID[0] == 0x50) {	//5000 TCP
						
					// check firmware support flow control
					int	iRet	= UtClass.ChkFwSup_5kTCP(ref adamUDP, (float)1.422);

					if (iRet != -1) {
						if (iRet == 1 || iRet == 3) {
							Upgrade5000TCPFirmware(1);
						} else {
							Upgrade5000TCPFirmware(0);
						}
					} else {
						
						// The failure text is appended to the status bar item rather than shown in
						// a dialog, so repeated failures pile up in that item.
						this.m_statusBarMain.Items[2].Text	+= "GetFirmwareVer() failed;";
					}
				} else if ((adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x15) ||
							(adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x17) ||
							(adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x18)) {	//6015/6017/6018
					
					// The module name is the two ID bytes as two-digit uppercase hex, so DeviceID
					// {0x60, 0x17} gives "6017". The upgrade routines use it to build firmware
					// paths and to compare with the name embedded in the image.
					string szModuleName	= "";
					szModuleName += adamInfo.DeviceID[0].ToString("X02");
					szModuleName += adamInfo.DeviceID[1].ToString("X02");
					if (txtFirmware.Text.Length != 0) {
						FileInfo fiTemp				= new FileInfo(txtFirmware.Text);
						// The comparison is case-sensitive, so only ".hex" and ".HEX" take the
						// ADuC path. A mixed-case extension such as ".Hex" falls through to the
						// .bin handling.
						if (fiTemp.Extension == ".hex"
							|| fiTemp.Extension == ".HEX") {
							if (MessageBox.Show("The firmware file you choose is for ADuC-824 download.\nThe HTML and JAR files will be ignored.\nAre you sure?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
								Upgrade6000ADUFirmware();
							}
						} else {
							if (adamUDP.Configuration().GetFirmwareVer(out szVersion)) {
								Configuration.ParseVersion(ref szVersion,
									out szModuleType,
									out fVersion, out iBuildNum);
								// The file size decides the image style. A file of exactly
								// m_Adam6000TCPSize_NewStyle bytes goes to the new-style routine.
								// A mismatch against either known size returns false without a
								// dialog, so the legacy size can be tried next.
								if (IsValidBinFile((int)m_Adam6000TCPSize_NewStyle)) {
									// An empty module type with version 2.02 or later passes
									// false. An older version or any non-empty module type passes
									// true. In this branch, versions below 2.02 still use the
									// new-style routine.
									if (szModuleType == "") {
										if (fVersion >= (float)2.02) {
											Upgrade6000TCPFirmware_NewStyle(szModuleName, false);
										} else {
											Upgrade6000TCPFirmware_NewStyle(szModuleName, true);
										}
									} else {
										Upgrade6000TCPFirmware_NewStyle(szModuleName, true);
									}
								} else if (IsValidBinFile((int)m_Adam6000TCPSize)) {
									if (szModuleType == "") {
										if (fVersion >= (float)2.02) {

                                            // A legacy-size image on 2.02+ firmware is allowed
                                            // only when both panelBackDoor tags hold true and
                                            // panelBackDoor2 is red, and then only after a further
                                            // Yes. Otherwise the version error is shown and
                                            // nothing is downloaded.
                                            if (panelBackDoor1.Tag != null && panelBackDoor2.Tag != null && (bool)panelBackDoor1.Tag && (bool)panelBackDoor2.Tag &&
                                               panelBackDoor2.BackColor == Color.Red)
                                            {
                                                if (MessageBox.Show("Note:RoHS h/w can't download non-RoHS firmware!\nAre you sure to continue?",
                                                                "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                                {
                                                    Upgrade6000TCPFirmware_BackDoor(szModuleName);
                                                }
                                            }
                                            else
                                            {
                                                MessageBox.Show("The version of the firmware has to be at least 2.02!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                            }
										} else {
											Upgrade6000TCPFirmware(szModuleName);
										}
									} else {
										Upgrade6000TCPFirmware(szModuleName);
									}
								} else {
									MessageBox.Show("The file size is illegal!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								}
							} else {
								MessageBox.Show("GetFirmwareVer() failed;", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
					} else {
						// With no file chosen, the routine is picked from the device version
						// alone. A non-empty module type is refused because no OEM file was given.
						if (adamUDP.Configuration().GetFirmwareVer(out szVersion)) {
							Configuration.ParseVersion(ref szVersion,
								out szModuleType,
								out fVersion, out iBuildNum);
							if (szModuleType == "") {
								if (fVersion >= (float)2.02) {
									Upgrade6000TCPFirmware_NewStyle(szModuleName, false);
								} else {
									Upgrade6000TCPFirmware(szModuleName);
								}
							} else {
								MessageBox.Show("Please select OEM-firmware file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						} else {
							MessageBox.Show("GetFirmwareVer() failed;");
						}
					}
				} else if ((adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x22) ||
							(adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x24)) {
					
					// 6022 and 6024 do not check the version. Any non-hex file, or no file at all,
					// goes to Upgrade6000EVAFirmware.
					string szModuleName	= "";
					szModuleName += adamInfo.DeviceID[0].ToString("X02");
					szModuleName += adamInfo.DeviceID[1].ToString("X02");
					if (txtFirmware.Text.Length != 0) {
						FileInfo fiTemp				= new FileInfo(txtFirmware.Text);
						if (fiTemp.Extension == ".hex"
							|| fiTemp.Extension == ".HEX") {
							if (MessageBox.Show("The firmware file you choose is for ADuC-824 download.\nThe HTML and JAR files will be ignored.\nAre you sure?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
								Upgrade6000ADUFirmware();
							}
						} else {
							Upgrade6000EVAFirmware(szModuleName);
						}
					} else {
						Upgrade6000EVAFirmware(szModuleName);
					}
					
				} else if ((adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x50) ||
							(adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x51) ||
							(adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x52) ||
							(adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x60) ||
							(adamInfo.DeviceID[0] == 0x60 && adamInfo.DeviceID[1] == 0x66)) {	//6050, 6051, 6052, 6060, 6066
					
					string szModuleName	= "";
					szModuleName += adamInfo.DeviceID[0].ToString("X02");
					szModuleName += adamInfo.DeviceID[1].ToString("X02");
					// Hardware type byte 2 marks the W variant. The name gets a "W" suffix (for
					// example "6050W"), and the W routine replaces every file check below.
					if(adamInfo.HardwareType[1] == 2)
					{  
						//60x0-W Firmware upgrade
						szModuleName = szModuleName + "W";
						Upgrade6000WFirmware(szModuleName);

						return;
					}

					if (txtFirmware.Text.Length != 0) {
						if (adamUDP.Configuration().GetFirmwareVer(out szVersion)) {
							Configuration.ParseVersion(ref szVersion,
								out szModuleType,
								out fVersion, out iBuildNum);
							// Same size-based choice as the 6015 branch, with one difference: a
							// new-style image on a device below 2.02 with an empty module type
							// goes to Upgrade6000TCPFirmware, not the new-style routine.
							if (IsValidBinFile((int)m_Adam6000TCPSize_NewStyle)) {
								if (szModuleType == "") {
									if (fVersion >= (float)2.02) {
										Upgrade6000TCPFirmware_NewStyle(szModuleName, false);
									} else {
										Upgrade6000TCPFirmware(szModuleName);
									}
								} else {
									Upgrade6000TCPFirmware_NewStyle(szModuleName, true);
								}
							} else if (IsValidBinFile((int)m_Adam6000TCPSize)) {
								if (szModuleType == "") {
									if (fVersion >= (float)2.02) {
                                        // For backdoor upgrade

                                        if (panelBackDoor1.Tag != null && panelBackDoor2.Tag != null && (bool)panelBackDoor1.Tag && (bool)panelBackDoor2.Tag &&
                                            panelBackDoor2.BackColor == Color.Red)
                                        {
                                            if (MessageBox.Show("Note:RoHS h/w can't download non-RoHS firmware!\nAre you sure to continue?",
                                                            "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                            {
                                                Upgrade6000TCPFirmware_BackDoor(szModuleName);
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("The version of the firmware has to be at least 2.04!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                        }
									} else {
										Upgrade6000TCPFirmware(szModuleName);
									}
								} else {
									Upgrade6000TCPFirmware(szModuleName);
								}
							} else {
								MessageBox.Show("The file size is illegal!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						} else {
							MessageBox.Show("GetFirmwareVer() failed;", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}
					} else {
						if (adamUDP.Configuration().GetFirmwareVer(out szVersion)) {
							Configuration.ParseVersion(ref szVersion,
								out szModuleType,
								out fVersion, out iBuildNum);
							if (szModuleType == "") {
								if (fVersion >= (float)2.02) {
									Upgrade6000TCPFirmware_NewStyle(szModuleName, false);
								} else {
									Upgrade6000TCPFirmware(szModuleName);
								}
							} else {
								MessageBox.Show("Please select OEM-firmware file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						} else {
							MessageBox.Show("GetFirmwareVer() failed;");
						}
					}
				} else	{
					
					// Every other device ID ends here. The W variant is handled as above, and all
					// others use the legacy rebuild-and-download path with no version check.
					string szModuleName	= "";
					szModuleName += adamInfo.DeviceID[0].ToString("X02");
					szModuleName += adamInfo.DeviceID[1].ToString("X02");
					if(adamInfo.HardwareType[1] == 2)
					{  
						//60x8-W Firmware upgrade
						szModuleName = szModuleName + "W";
						Upgrade6000WFirmware(szModuleName);

						return;
					}

					Upgrade6000TCPFirmware(szModuleName);
				}
			}
		}

		/// <summary>
		/// Upgrades a 5000 TCP module from the file in txtFirmware. i_iType 1 makes it send
		/// "#01GD1\r" before the download command. The image's trailer is checked, and the five
		/// bytes just before the trailer must spell "5kTCP" unless the user accepts a mismatch.
		/// Password verification must succeed before any command is sent.
		/// </summary>
		private void Upgrade5000TCPFirmware(int i_iType) {
			
			string	szCmd, szResponse;
			byte[]	byPrevFwVar;
			FormDownload	formDownloadDlg;
			bool	bValidFirmware		= false;
			bool	bInit				= false;
			int		iChecksumLen;
			int		iChecksumOrg		= 4;
			
			AdamInformation adamInfo	= (AdamInformation)adamList[m_iIndex];
			// Starts as a zero-filled array the length of the cached FwVer. Only the
			// CheckFirmwareVersionAndCheckSum call below replaces it with a value read from the
			// image.
			byPrevFwVar			= new byte[adamInfo.FwVer.Length];
			if (i_iType == 1) {
				bInit			= true;
			}

			if (txtFirmware.Text.Length == 0) {
				MessageBox.Show("Please select the firmware file first!", "Warning");
				return;
			} else {
				if (!File.Exists(txtFirmware.Text)) {
					MessageBox.Show("The firmware file does not exist!", "Warning");
					return;
				}
					
			}
			// Hardware type {0x00, 0x64} uses a trailer of only the 4 checksum bytes. Every other
			// type adds FwVer.Length version bytes, so a 4-byte FwVer gives an 8-byte trailer.
			if (adamInfo.HardwareType[0] == 0x00 && adamInfo.HardwareType[1] == 0x64) {
				iChecksumLen	= iChecksumOrg;
				if (CheckFirmwareCheckSum(false)) {
					bValidFirmware	= true;
				} else {
					bValidFirmware	= false;
					// A failed checksum stops type 1 upgrades unless the two panelBackDoor tags
					// are true and panelBackDoor2 is red. Type 0 continues with bValidFirmware
					// false, which skips the name check and uses the FormDownload constructor
					// without the extra argument.
					if(bInit && !(panelBackDoor1.Tag != null && panelBackDoor2.Tag != null && (bool)panelBackDoor1.Tag && (bool)panelBackDoor2.Tag &&
						panelBackDoor2.BackColor == Color.Red)){
					MessageBox.Show("User can not downgrade the older firmware! Please contact with Application Engineer support.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;
						}
				}
			} else {
				iChecksumLen	= iChecksumOrg + adamInfo.FwVer.Length;
				if (CheckFirmwareVersionAndCheckSum(true, out byPrevFwVar)) {
					bValidFirmware	= true;
				} else {
					bValidFirmware	= false;
					return;
				}
			}
			
            
			if (bValidFirmware && txtFirmware.Text.Length != 0) {	// Check module name
				// Get the module name from the firmware
				FileStream	fsTemp			= new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
				BinaryReader	brTemp		= new BinaryReader(fsTemp);
				FileInfo	fiTemp			= new FileInfo(txtFirmware.Text);
				byte[]		byAllTemp		= brTemp.ReadBytes((int)fiTemp.Length);
				brTemp.Close();
                fsTemp.Close();
             
                byte[]		byModuleName	= new byte[5];
                uint		byteBufLeng		= Convert.ToUInt32(fiTemp.Length);
				// Takes the five bytes just before the trailer. For a 1000-byte file with
				// iChecksumLen 4, that is indices 991 to 995, while 996 to 999 hold the checksum.
				// A file shorter than iChecksumLen + 5 bytes would make these indexes go out of
				// range.
				byModuleName[0]	= byAllTemp[byteBufLeng - 1 - iChecksumLen - 4];	// 5kTCP just five bytes
				byModuleName[1]	= byAllTemp[byteBufLeng - 1 - iChecksumLen - 3];
				byModuleName[2]	= byAllTemp[byteBufLeng - 1 - iChecksumLen - 2];
				byModuleName[3]	= byAllTemp[byteBufLeng - 1 - iChecksumLen - 1];
				byModuleName[4]	= byAllTemp[byteBufLeng - 1 - iChecksumLen - 0];

				string	szName				= Encoding.ASCII.GetString(byModuleName, 0, 5);//5kTCP just five bytes

				DialogResult	dlrResult		= DialogResult.Yes;
				if (szName != "5kTCP") {
					dlrResult	= MessageBox.Show("The firmware module '" + szName + "' does not match the target device '5kTCP'!\nContinue anyway?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				}
				if (dlrResult == DialogResult.No) {
					return;
				}
			}

			string	szMessage	= "";

			if (UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref szMessage)) {
				
				this.Update();
				// The init command goes first, and any failure aborts before "$01D\r" is sent.
				if (bInit) {
					// Send init command first to get more buffer
					szCmd		= "#01GD1\r";
					if (!adamUDP.AdamTransaction(szCmd, out szResponse)) {
						MessageBox.Show("Failed to send init command(1)!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						return;
					}
				}
				
				szCmd		= "$01D\r";
				if (adamUDP.AdamTransaction(szCmd, out szResponse)) {
					// Download firmware
					if (bValidFirmware) {
						formDownloadDlg	= new FormDownload(txtFirmware.Text, adamUDP.GetIP(), Adam_FirmwareType.BASE, 5);
					} else {
						formDownloadDlg	= new FormDownload(txtFirmware.Text, adamUDP.GetIP(), Adam_FirmwareType.BASE);
					}
					formDownloadDlg.ShowDialog();
					formDownloadDlg.Dispose();
					// Succeed is read after Dispose. Only when the trailer included version bytes
					// (iChecksumLen larger than FwVer.Length) is the cached FwVer replaced with
					// the version taken from the image, both locally and in adamList.
					if (formDownloadDlg.Succeed) {
						// Clear cache
						if (iChecksumLen > adamInfo.FwVer.Length) {
							// New style
							adamInfo.FwVer		= byPrevFwVar;
							((AdamInformation)adamList[m_iIndex]).FwVer	= adamInfo.FwVer;
						}
					}
					formDownloadDlg				= null;
					// Get Version after updating firmware 5kTCP for LateCommands Issue
					FormWait	frmWaitDelayTime	= new FormWait(10000);
					frmWaitDelayTime.ShowDialog();
					frmWaitDelayTime.Dispose();
				} else {
					MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			} else {
				if (!UtPasswordUtility.isCancelled()) {
					MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Returns true when no firmware path is entered or when the file length equals i_lSize
		/// exactly. A missing file always shows an error. A size mismatch shows a dialog only when
		/// i_lSize is neither of the two known 6000 TCP sizes, so callers can try both sizes
		/// quietly.
		/// </summary>
		private bool IsValidBinFile(int i_lSize) {
            if (txtFirmware.Text.Length > 0)
            {
                FileInfo fiTemp = new FileInfo(txtFirmware.Text);
                if (fiTemp.Exists) {
                    if (i_lSize != fiTemp.Length) {
                        if (i_lSize != (int)m_Adam6000TCPSize && i_lSize != (int)m_Adam6000TCPSize_NewStyle) {
                            MessageBox.Show("The file size '" + fiTemp.Length.ToString() + "' does not equal to the legal size '" + i_lSize.ToString() + "'!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        return false;
                    }
                } else {
                    MessageBox.Show("The file '" + txtFirmware.Text + "' does not exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Range check on the firmware file, inclusive at both ends: with limits 100 and 200,
		/// lengths 100 and 200 pass and 201 fails. An empty path passes.
		/// </summary>
		private bool IsValidBinFile(int i_MinSize, int i_MaxSize) {
            if (txtFirmware.Text.Length > 0)
            {
                FileInfo fiTemp = new FileInfo(txtFirmware.Text);
                if (fiTemp.Exists)
                {
                    if (i_MinSize > fiTemp.Length || i_MaxSize < fiTemp.Length)
                    {
                        MessageBox.Show("The file size '" + fiTemp.Length.ToString() + "' does not in the legal range '" + i_MinSize.ToString() + "~" + i_MaxSize.ToString() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show("The file '" + txtFirmware.Text + "' does not exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Upper-limit check only: a file equal to i_lSize passes, one byte more fails. An empty
		/// HTML path passes.
		/// </summary>
		private bool IsValidHtmlFile(int i_lSize) {
            if (txtHtml.Text.Length > 0)
            {
                FileInfo fiTemp = new FileInfo(txtHtml.Text);
                if (fiTemp.Exists) {
                    if (i_lSize < fiTemp.Length) {
                        MessageBox.Show("The HTML file size '" + fiTemp.Length.ToString() + "' exceeds size limit '" + i_lSize.ToString() + "'!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                } else {
                    MessageBox.Show("The file '" + txtHtml.Text + "' does not exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Same upper-limit rule as the HTML check, applied to the JAR path.
		/// </summary>
		private bool IsValidJarFile(int i_lSize) {
            if (txtJar.Text.Length > 0)
            {
                FileInfo fiTemp = new FileInfo(txtJar.Text);
                if (fiTemp.Exists) {
                    if (i_lSize < fiTemp.Length) {
                        MessageBox.Show("The JAR file size '" + fiTemp.Length.ToString() + "' exceeds size limit '" + i_lSize.ToString() + "'!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                } else {
                    MessageBox.Show("The file '" + txtJar.Text + "' does not exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Legacy 6000 TCP upgrade. It validates any chosen files, copies the stock image under
		/// StartupPath\Firmware\ADAM&lt;name&gt; to a numbered backup, and writes the rebuilt image
		/// over the stock .bin path. It then sends "$01D\r" and downloads that path as STARTUP
		/// firmware.
		/// </summary>
		private void Upgrade6000TCPFirmware(string i_szModuleName) {
			
			bool	bDelete;
			string	szPath, szTemp, szExt;
			int		iCount;
			string	szCmd, szResponse;
			AdamInformation	adamInfo	= (AdamInformation)adamList[m_iIndex];
			if (txtFirmware.Text.Length == 0 && txtHtml.Text.Length == 0 && txtJar.Text.Length == 0) {
				MessageBox.Show("Please select a file to download!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			} else {
				if (!IsValidBinFile((int)m_Adam6000TCPSize) || !IsValidHtmlFile((int)m_Adam6000TCPHtmlLimit) || !IsValidJarFile((int)m_Adam6000TCPJarLimit))	return;
			}
			szPath	= Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + ".bin";
			szExt	= "";
			// Picks the first free backup suffix from .000 upward. If .000 and .001 exist, szExt
			// ends as .002. If all 1000 exist, the loop ends on .999, which the overwriting copy
			// below then replaces.
			for (iCount = 0; iCount < 1000; iCount++) {
				szTemp	= "." + iCount.ToString("000");
				szExt	= Application.StartupPath + "\\Firmware\\ADAM" + i_szModuleName + "\\ADAM" + i_szModuleName + szTemp;
				FileInfo	fiTemp			= new FileInfo(szExt);
				if (!fiTemp.Exists) {
					break;
				}
			}
			FileInfo fi	= new FileInfo(szPath);
			if (fi.Exists) {
				bDelete	= true;
			} else {
				// The stock image is needed only when the user chose no firmware file. A missing
				// stock image with a user file just skips the backup.
				if (txtFirmware.Text.Length == 0) {
					MessageBox.Show("Failed to find original firmware! " + szPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;
				} else {
					bDelete	= false;
				}
			}
			
			string	szMessage	= "";
			if (UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref szMessage)) {
				if (txtFirmware.Text.Length == 0) {	// Use default firmware
					// With no firmware file chosen, the stock image fills the box, so
					// RebuildFirmware reads it and then writes the result back to the same path.
					txtFirmware.Text	= szPath;
					if (!IsValidBinFile((int)m_Adam6000TCPSize))	return;
				}
				// Backup original
				if (bDelete) {
					File.Copy(szPath, szExt, true);
				}
				if (RebuildFirmware(i_szModuleName, szPath)) {
					
					szCmd		= "$01D\r";
					if (adamUDP.AdamTransaction(szCmd, out szResponse)) {
						FormDownload	formDownloadDlg	= new FormDownload(szPath, adamUDP.GetIP(), Adam_FirmwareType.STARTUP);
						formDownloadDlg.ShowDialog();
						if (formDownloadDlg.Succeed) {
							// Clear cache
							UtClass.SetAdamInformationEx(AdamInfoType.FwVer, 1000, adamInfo);
							// Get Version after updating firmware for LateCommands Issue
							FormWait	frmWaitDelayTime	= new FormWait(10000);
							frmWaitDelayTime.ShowDialog();
							frmWaitDelayTime.Dispose();
						}
						formDownloadDlg.Dispose();
					} else {
						MessageBox.Show("Failed to send init command!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					}
				}
			} else {
				if (!UtPasswordUtility.isCancelled()) {
					MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Checksum over every byte except the last four, seeded with 1020, stored most significant
		/// byte first. For data {1,2,3,4,x,x,x,x} the sum is 1030 = 0x406, giving
		/// {0x00,0x00,0x04,0x06}. The uint sum wraps on overflow. Arrays of four bytes or fewer
		/// yield the seed alone.
		/// </summary>
		private void GetChecksum(byte[] byData, out byte[] byChecksum) {
			
			uint	iCheck		= 1020;	// 0x01FC
			byChecksum			= new byte[4];
			for (int iCount1 = 0, iCount2 = byData.Length; iCount1 < iCount2 - 4; iCount1++) {
				iCheck	+= byData[iCount1];
			}
			// BitConverter gives host byte order, which is little-endian on the usual Windows
			// platforms. Reversing the indexes therefore produces a big-endian checksum that
			// matches the file's trailer layout.
			byte[]	tmpCheck	= BitConverter.GetBytes(iCheck);
			byChecksum[0]		= tmpCheck[3];
			byChecksum[1]		= tmpCheck[2];
			byChecksum[2]		= tmpCheck[1];
			byChecksum[3]		= tmpCheck[0];
		}

		/// <summary>
		/// Reads the image in txtFirmware, checks it against the device's RoHS state and its own
		/// checksum, and confirms the embedded name. It then patches in the HTML and JAR files,
		/// refreshes the checksum if either was added, and writes m_Adam6000TCPSize bytes to
		/// szTarget. Returns true only after that write. Any exception lands in the catch, which
		/// shows a read error and returns false.
		/// </summary>
		private bool RebuildFirmware(string szModuleName, string szTarget) {
			
			bool	bRet			= false;
			string	szName, szMsg;
			byte[]	byAll, byChecksum, byHtml, byJar;
			byte[]	byBuf			= new byte[4];
			DialogResult	ret;
			
			string						szByVersion = "";
			string						szModType = "";
			float						fByVersion = 0.0f;
			int							iByBuildNum = 0;

			try {
				FileStream	fs		= new FileStream(txtFirmware.Text, FileMode.Open, FileAccess.Read);
				BinaryReader	br	= new BinaryReader(fs);
				// ReadBytes stops at end of file, so byteLength is the number of bytes actually
				// read, which may be fewer than m_Adam6000TCPSize. All trailer indexes below count
				// back from it.
				byAll				= br.ReadBytes((int)m_Adam6000TCPSize);
				br.Close();
				fs.Close();

                int byteLength = byAll.Length;
				
				if (adamUDP.Configuration().GetFirmwareVer(out szByVersion))
				{
					Configuration.ParseVersion(ref szByVersion,
						out szModType, 
						out fByVersion, out iByBuildNum);

					if (szModType == "")
					{
						// On a device with an empty module type at 2.02 or later, an image whose
						// four bytes at byteLength-12 to byteLength-9 match this fixed pattern is
						// refused. A device with a module type gets a continue prompt instead.
						if (fByVersion >= (float)2.02 && (byAll[byteLength - 9] == 0x32 && byAll[byteLength - 10] == 0x30
							&& byAll[byteLength - 11] == 0x21 && byAll[byteLength - 12] == 0x32))
						{	// Normal product can't  download rohs firmware
							MessageBox.Show("ROHS module can not download with non-ROHS firmware!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							return false;
						}
					}
					else
					{
						if( MessageBox.Show("Note:RoHS h/w can't download non-RoHS firmware!\nAre you sure to continue?",
							"Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return false;
                        }
					}
				}
				else
				{
					MessageBox.Show("Check rohs download error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return false;
				}

				GetChecksum(byAll, out byChecksum);
                if (byChecksum[0] == byAll[byteLength - 4] && byChecksum[1] == byAll[byteLength - 3] &&
					byChecksum[2] == byAll[byteLength - 2] && byChecksum[3] == byAll[byteLength - 1]) {
					
					// The module name is four ASCII bytes at a fixed offset and is compared with
					// the hex name built from DeviceID, such as "6017".
					byBuf[0]	= byAll[258040];
					byBuf[1]	= byAll[258041];
					byBuf[2]	= byAll[258042];
					byBuf[3]	= byAll[258043];
					szName		= Encoding.ASCII.GetString(byBuf, 0, 4);
					ret	= DialogResult.Yes;
					if (szName != szModuleName) {
						ret	= MessageBox.Show("The firmware module '" + szName + "' does not match the target device '" + szModuleName + "'!\nContinue anyway?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					}
					if (ret == DialogResult.Yes) {
						if (txtHtml.Text.Length != 0) {
							FileStream	fsHtml		= new FileStream(txtHtml.Text, FileMode.Open, FileAccess.Read);
							BinaryReader	brHtml	= new BinaryReader(fsHtml);
							byHtml					= brHtml.ReadBytes((int)m_Adam6000TCPHtmlLimit);
							brHtml.Close();
							fsHtml.Close();
							// The length is written big-endian just before the data. The same
							// length and data go to two regions: 94208/94212 and 223232/223236.
							// The JAR goes to 96256/96260 and 225280/225284 the same way.
							byte[]		byLen		= BitConverter.GetBytes(byHtml.Length);
							byAll[94208]	= byLen[3];
							byAll[94209]	= byLen[2];
							byAll[94210]	= byLen[1];
							byAll[94211]	= byLen[0];
							byHtml.CopyTo(byAll, 94212);
							byAll[223232]	= byLen[3];
							byAll[223233]	= byLen[2];
							byAll[223234]	= byLen[1];
							byAll[223235]	= byLen[0];
							byHtml.CopyTo(byAll, 223236);
						}
						if (txtJar.Text.Length != 0) {
							FileStream	fsJar		= new FileStream(txtJar.Text, FileMode.Open, FileAccess.Read);
							BinaryReader	brJar	= new BinaryReader(fsJar);
							byJar					= brJar.ReadBytes((int)m_Adam6000TCPJarLimit);
							brJar.Close();
							fsJar.Close();
							byte[]		byLen		= BitConverter.GetBytes(byJar.Length);
							byAll[96256]	= byLen[3];
							byAll[96257]	= byLen[2];
							byAll[96258]	= byLen[1];
							byAll[96259]	= byLen[0];
							byJar.CopyTo(byAll, 96260);
							byAll[225280]	= byLen[3];
							byAll[225281]	= byLen[2];
							byAll[225282]	= byLen[1];
							byAll[225283]	= byLen[0];
							byJar.CopyTo(byAll, 225284);
						}

						if (txtHtml.Text.Length != 0 || txtJar.Text.Length != 0) {
							// Writing a new checksum is needed only after a patch; otherwise the
							// validated trailer is kept as read.
							GetChecksum(byAll, out byChecksum);
							byAll[byteLength - 4]	= byChecksum[0];
							byAll[byteLength - 3]	= byChecksum[1];
							byAll[byteLength - 2]	= byChecksum[2];
							byAll[byteLength - 1]	= byChecksum[3];
						}
						FileStream	fsWrite			= new FileStream(szTarget, FileMode.Create, FileAccess.Write);
						BinaryWriter	bwWrite		= new BinaryWriter(fsWrite);

						bwWrite.Write(byAll, 0, (int)m_Adam6000TCPSize);
						bwWrite.Close();
						fsWrite.Close();
						bRet						= true;
					} else {
						MessageBox.Show("Update cancelled!", "Information");
					}
				} else {
					// Shows the computed and stored checksums side by side as 8-digit hex,
					// computed first.
					string szChk1;
					string szChk2;
					szChk1 = byChecksum[0].ToString("X02");
					szChk1 += byChecksum[1].ToString("X02");
					szChk1 += byChecksum[2].ToString("X02");
					szChk1 += byChecksum[3].ToString("X02");
					szChk2 = byAll[byteLength - 4].ToString("X02");
					szChk2 += byAll[byteLength - 3].ToString("X02");
					szChk2 += byAll[byteLength - 2].ToString("X02");
					szChk2 += byAll[byteLength - 1].ToString("X02");
					szMsg	= "(0x" + szChk1 + " != 0x" + szChk2 + ")";
					MessageBox.Show("Firmware checksum is invalid! " + szMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			} catch {
				MessageBox.Show("Failed to read file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
			return bRet;
		}

    }
}
