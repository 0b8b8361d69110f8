/*
 * Polls an Advantech ADAM module that runs rule-based logic and shows its state on the form.
 * Modbus/TCP reads supply the live values of each rule's three inputs. ASCII commands sent over
 * UDP fetch per-rule progress, auxiliary flags, timers and counters, and read or set the logic run
 * status. RefreshMonitoring_Polling is the polling entry point: it keeps the previous per-rule
 * status, fetches the new status, calls RefreshInputValue to fill the input labels, and records in
 * m_iStatusChange how each rule moved between its input, condition and action stages.
 * RefreshPanelSingle draws the editor for one rule and sets m_IdxRule, which the other refresh
 * methods read to pick the current rule.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Advantech.Adam;
using System.Drawing;
using Advantech.Common;
using NLog;
using System.Net.Sockets;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Advantech.AdamForm //Advantech.AdamForm.FormGCL
{
    public partial class FormGCL : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads the live values behind the three inputs of the current rule (m_IdxRule) and writes
        /// them into labInput_All and labInputS_All. It first scans the rule's input types to
        /// decide which Modbus blocks are needed, then reads only those blocks. A failed read
        /// appends a message to status bar item 2 and leaves its array null, and the matching label
        /// later shows "Fail". The method returns false only when a lost Modbus link cannot be
        /// reopened; every other failure still returns true.
        /// </summary>
        private bool RefreshInputValue()
        {
            int i = 0;
            int j = 0;

            // These arrays stay null until their read succeeds. A null value later tells the
            // display loop that the read was skipped or failed.
            int[] iAi = null;
            float[] fAi = new float[m_iAiTotal];
            int[] iAo = null;
            float[] fAo = new float[m_iAoTotal];
            bool[] bDi = null;
            bool[] bDo = null;
            // Counter and frequency results are stored by rule input slot (0..2), not by channel,
            // so each slot keeps its own value even when two slots name the same channel.
            double[] fCnt = new double[3];
            double[] fFrq = new double[3];
            int icountChl, iScalar;
            double douSaveVal;

            // Auxiliary Timer
            bool[] bAuxFlag = null;
            // Filled by GetLogicProgressItem. iCounter is only set by the three-output overload,
            // so on other devices it stays null.
            uint[] iTimer = null;
            uint[] iCounter = null;

            // The device entry is taken from adamList at m_iIndex. Its DeviceID and FwVer bytes
            // later choose the auxiliary read overload and the analog scaling formulas.
            AdamInformation myDevice = (AdamInformation)adamList[m_iIndex];

            // One flag per kind of data, set when at least one of the rule's three inputs needs
            // it. This ensures each Modbus block is read at most once per refresh.
            bool bInputTypeDi = false;
            bool bInputTypeDo = false;
            bool bInputTypeDiCounter1 = false;
            bool bInputTypeDiCounter2 = false;
            bool bInputTypeDiFrequency1 = false;
            bool bInputTypeDiFrequency2 = false;
            bool bInputTypeAi = false;
            bool bInputTypeAo = false;
            bool bInputTimer = false;

            // 確認 modbus 連線
            if (!adamModbus.Connected)
            {
                // When the Modbus link is down, a false return from Connect is treated as failure
                // and ends the refresh with false; a true return reports reconnected and carries
                // on.
                if (!adamModbus.Connect(adamModbus.GetIP(), ProtocolType.Tcp, adamModbus.GetPort()))
                {
                    // The message is appended, so it follows any earlier text already in status
                    // bar item 2.
                    m_statusBarMain.Items[2].Text += "adamModbus Reconnect() failed";
                    return false;
                }
                m_statusBarMain.Items[2].Text = "adamModbus Reconnected";
            }


            // Detect Input type
            for (i = 0; i < 3; i++)
            {
                // Input type codes used throughout: 1 DI bit, 8 DO bit, 2 counter, 3 frequency, 4
                // AI, 11 AO, and 7/9/10 auxiliary timer/flag/counter. Any other code needs no
                // read.
                if (m_Rules[m_IdxRule].byInputType[i] == 1) //DI_Bit
                {
                    bInputTypeDi = true;
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 8) //DO_Bit
                {
                    bInputTypeDo = true;
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 2) //DI_Counter
                {
                    // Channel indices below m_iDiTotal are DI channels in counter mode; higher
                    // indices address the dedicated counter block. For example, with m_iDiTotal =
                    // 12, index 11 sets the first flag and index 12 sets the second.
                    if (m_Rules[m_IdxRule].byInputIdxCh[i] > (m_iDiTotal - 1))
                    {
                        bInputTypeDiCounter2 = true;
                    }
                    else
                    {
                        bInputTypeDiCounter1 = true;
                    }
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 3) //DI_Frequency
                {
                    if (m_Rules[m_IdxRule].byInputIdxCh[i] > (m_iDiTotal - 1))
                    {
                        bInputTypeDiFrequency2 = true;
                    }
                    else
                    {
                        bInputTypeDiFrequency1 = true;
                    }
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 4) //AI
                {
                    bInputTypeAi = true;
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 11) //AO
                {
                    bInputTypeAo = true;
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 7 || m_Rules[m_IdxRule].byInputType[i] == 9 || m_Rules[m_IdxRule].byInputType[i] == 10) //Auxiliary
                {
                    bInputTimer = true;
                }
            }

            // read Auxiliary Flag & Timer value
            if (bInputTimer == true)
            {
                // The listed 6000 models, firmware byte FwVer[1] of 5 or more, the 518 model, and
                // DeviceID[0] 0x62 use the reply layout that also carries auxiliary counters. All
                // other devices use the shorter flag-and-timer layout.
                if (((int)m_Adam6000Type == 6050) || ((int)m_Adam6000Type == 6051) || ((int)m_Adam6000Type == 6052) ||
                    ((int)m_Adam6000Type == 6055) || ((int)m_Adam6000Type == 6060) || ((int)m_Adam6000Type == 6066) || (myDevice.FwVer[1] >= 5) ||
                    ((int)m_Adam500Type == 518) ||
                    myDevice.DeviceID[0] == 0x62)

                {
                    // A failure here only adds a status message; the aux arrays stay null, and
                    // their labels then show "Fail".
                    if (!GetLogicProgressItem(out bAuxFlag, out iTimer, out iCounter))
                    {
                        m_statusBarMain.Items[2].Text += "GetLogicProgressItem(Aux_Timer) failed;";
                    }
                }
                else
                {
                    if (!GetLogicProgressItem(out bAuxFlag, out iTimer))
                    {
                        m_statusBarMain.Items[2].Text += "GetLogicProgressItem(Aux_Timer) failed;";
                    }
                }
            }

            // read values
            if (bInputTypeDi == true)
            {
                // The whole DI block is read, so bDi can be indexed directly by the rule's channel
                // number.
                if (!adamModbus.Modbus().ReadCoilStatus(m_iDiStart, m_iDiTotal, out bDi))
                {
                    m_statusBarMain.Items[2].Text += "ReadCoilStatus(DI) failed;";
                }
            }

            if (bInputTypeDo == true)
            {
                if (!adamModbus.Modbus().ReadCoilStatus(m_iDoStart, m_iDoTotal, out bDo))
                {
                    m_statusBarMain.Items[2].Text += "ReadCoilStatus(DO) failed;";
                }
            }

            if (bInputTypeDiCounter1 == true)
            {
                int[] iDicounter = null;

                // Each DI counter takes two input registers, so the block length is 2 * m_iDiTotal
                // starting at m_iCounterFrequencyStart.
                if (adamModbus.Modbus().ReadInputRegs(m_iCounterFrequencyStart, 2 * m_iDiTotal, out iDicounter))
                {
                    for (i = 0; i < 3; i++)
                    {
                        icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                        if ((m_Rules[m_IdxRule].byInputType[i] == 2) && (icountChl <= m_iDiTotal - 1))
                        {
                            // The low word sits at the even register and the high word at the odd
                            // one. For example, channel 3 uses registers 6 (LSB) and 7 (MSB) of
                            // the block.
                            int iLSB = iDicounter[icountChl * 2];
                            int iMSB = iDicounter[(icountChl * 2) + 1];
                            douSaveVal = DigitalInput.GetCounterScaledValue(iMSB, iLSB);
                            fCnt[i] = douSaveVal;
                        }
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "ReadInputRegs(Counter) failed;";
                }
            }

            if (bInputTypeDiCounter2 == true)
            {
                int[] iDicounter = null;
                // The counter block is addressed from Counter.GetChannelStart for the 6000 model
                // type. The read below starts at twice that value plus one, covering two registers
                // for each of the m_iCntTotal counters.
                int icountStartId = Counter.GetChannelStart(m_Adam6000Type); ;

                if (adamModbus.Modbus().ReadInputRegs(icountStartId * 2 + 1, 2 * m_iCntTotal, out iDicounter))
                {
                    for (i = 0; i < 3; i++)
                    {
                        icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                        if ((m_Rules[m_IdxRule].byInputType[i] == 2) && (icountChl > (m_iDiTotal - 1)))
                        {
                            // Rule channel numbers count on past the DI channels, so the DI total
                            // is subtracted to get the counter position. For example, with
                            // m_iDiTotal = 12, channel 13 gives iScalar 1 and reads registers 2
                            // and 3.
                            iScalar = icountChl - m_iDiTotal;
                            int iLSB = iDicounter[iScalar * 2];
                            int iMSB = iDicounter[iScalar * 2 + 1];
                            // The mode lookup m_byDiMode uses the full channel number, while the
                            // register offset uses the shifted iScalar.
                            douSaveVal = Counter.GetScaledValue(m_Adam6000Type, m_byDiMode[icountChl], iMSB, iLSB);
                            fCnt[i] = douSaveVal;
                        }
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "ReadInputRegs(Counter) failed;";
                }
            }

            if (bInputTypeDiFrequency1 == true)
            {
                int[] iDicounter = null;

                if (adamModbus.Modbus().ReadInputRegs(m_iCounterFrequencyStart, 2 * m_iDiTotal, out iDicounter))
                {
                    for (i = 0; i < 3; i++)
                    {
                        icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                        if ((m_Rules[m_IdxRule].byInputType[i] == 3) && (icountChl <= (m_iDiTotal - 1)))
                        {
                            int iLSB = iDicounter[icountChl * 2];
                            int iMSB = iDicounter[icountChl * 2 + 1];
                            // The frequency precision is chosen by rule input slot i, not by
                            // channel.
                            douSaveVal = DigitalInput.GetFrequencyScaledValue(iMSB, iLSB,
                                                            m_fFrequencyPrecise[i]);
                            fFrq[i] = douSaveVal;
                        }
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "ReadInputRegs(Frequency) failed;";
                }
            }

            if (bInputTypeDiFrequency2 == true)
            {
                int[] iDicounter = null;
                int icountStartId = Counter.GetChannelStart(m_Adam6000Type);

                if (adamModbus.Modbus().ReadInputRegs(icountStartId * 2 + 1, 2 * m_iCntTotal, out iDicounter))
                {

                    for (i = 0; i < 3; i++)
                    {
                        icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                        if ((m_Rules[m_IdxRule].byInputType[i] == 3) && (icountChl > (m_iDiTotal - 1)))
                        {
                            iScalar = icountChl - m_iDiTotal;
                            int iLSB = iDicounter[iScalar * 2];
                            int iMSB = iDicounter[iScalar * 2 + 1];
                            douSaveVal = Counter.GetFrequencyScaledValue(m_Adam6000Type, iMSB, iLSB,
                                                            m_fFrequencyPrecise[i]);
                            fFrq[i] = douSaveVal;
                        }
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "ReadInputRegs(Counter) failed;";
                }
            }

            if (bInputTypeAi == true)
            {
                if (adamModbus.Modbus().ReadInputRegs(m_iAiStart, m_iAiTotal, out iAi))
                {
                    for (j = 0; j < m_iAiTotal; j++)
                    {
                        // DeviceID 0x62, DeviceID 0x60 with FwVer[1] of 5 or more, and DeviceID
                        // 0x05 scale by range code alone, with the raw register taken as unsigned
                        // 16-bit. All other devices use the model-type overload with a byte range
                        // code.
                        if (myDevice.DeviceID[0] == 0x62) // 0x62
                        {
                            fAi[j] = AnalogInput.GetScaledValue(m_usAiRange[j], (ushort)iAi[j]);
                        }
                        else if (myDevice.DeviceID[0] == 0x60 && (myDevice.FwVer[1] >= 5)) // 0x60
                        {
                            fAi[j] = AnalogInput.GetScaledValue(m_usAiRange[j], (ushort)iAi[j]);
                        }
                        else if (myDevice.DeviceID[0] == 0x05)
                        {
                            fAi[j] = AnalogInput.GetScaledValue(m_usAiRange[j], (ushort)iAi[j]);
                        }
                        else
                        {
                            // Every configured AI channel is scaled, not just the rule's channel,
                            // because fAi is later indexed by channel number.
                            fAi[j] = AnalogInput.GetScaledValue(m_Adam6000Type, (byte)m_usAiRange[j], iAi[j]);
                        }
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "ReadInputRegs(AI) failed;";
                }
            }

            if (bInputTypeAo == true)
            {
                // Used by the resolution-aware AO scaling on the same device and firmware cases as
                // the AI branch.
                byte byResolution = 12;

                if (adamModbus.Modbus().ReadInputRegs(m_iAoStart, m_iAoTotal, out iAo))
                {
                    for (j = 0; j < m_iAoTotal; j++)
                    {
                        if (myDevice.DeviceID[0] == 0x62) // 0x62
                        {
                            fAo[j] = AnalogOutput.GetScaledValueWithResolution(m_usAoRange[j], Convert.ToUInt16(iAo[j]),
                                                                                byResolution);
                        }
                        else if (myDevice.DeviceID[0] == 0x60 && (myDevice.FwVer[1] >= 5)) // 0x60
                        {
                            fAo[j] = AnalogOutput.GetScaledValueWithResolution(m_usAoRange[j], Convert.ToUInt16(iAo[j]),
                                                                                byResolution);
                        }
                        else
                        {
                            // Other devices scale AO by 6000 model type and a byte range code.
                            fAo[j] = AnalogOutput.GetScaledValue(m_Adam6000Type, (byte)m_usAoRange[j], iAo[j]);
                        }
                    }
                }
                else
                {
                    m_statusBarMain.Items[2].Text += "ReadInputRegs(AO) failed;";
                }
            }

            // update the values to labInput_All and labInputS_All

            for (i = 0; i < 3; i++)
            {
                // 接收指定規則的rule detail
                RuleDetailsClass ruleD = m_Rules[m_IdxRule].ruleDetails[i];
                //Auxiliary Timer  ↓
                if (m_Rules[m_IdxRule].byInputType[i] == 7)
                {
                    // Auxiliary timer: the channel index must fall inside the returned timer
                    // array, otherwise the label shows "Fail".
                    icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                    if (iTimer != null)
                    {
                        if (icountChl < iTimer.Length)
                        {
                            labInput_All[i].Text = Convert.ToString(Convert.ToSingle(iTimer[icountChl]/100)) + "(s)";
                        }
                        else
                        {
                            labInput_All[i].Text = "Fail";
                        }
                    }
                    else
                    {
                        labInput_All[i].Text = "Fail";
                    }
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 9)
                {
                    // Auxiliary flag: shown as True or False, or "Fail" when the flags were not
                    // read or the index is outside the array.
                    icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                    if (bAuxFlag != null)
                    {
                        if (icountChl < bAuxFlag.Length)
                        {
                            if (bAuxFlag[icountChl] == true)
                            {
                                labInput_All[i].Text = "True";
                            }
                            else
                            {
                                labInput_All[i].Text = "False";
                            }
                        }
                        else
                        {
                            labInput_All[i].Text = "Fail";
                        }
                    }
                    else
                    {
                        labInput_All[i].Text = "Fail";
                    }
                }
                else if (m_Rules[m_IdxRule].byInputType[i] == 10)
                {
                    // Auxiliary counter: iCounter is only non-null on devices that took the
                    // three-output read, so on other devices this always shows "Fail".
                    icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                    if (iCounter != null)
                    {
                        if (icountChl < iCounter.Length)
                        {
                            labInput_All[i].Text = Convert.ToString(iCounter[icountChl]);
                        }
                        else
                        {
                            labInput_All[i].Text = "Fail";
                        }
                    }
                    else
                    {
                        labInput_All[i].Text = "Fail";
                    }
                }
                else
                {
                    // Non-auxiliary inputs are shown only when the detail's operation type is 1;
                    // any other operation type blanks both labels.
                    if (ruleD.byOperationType == 1) // Comparison
                    {
                        icountChl = m_Rules[m_IdxRule].byInputIdxCh[i];
                        // On devices with no AI and no AO, DI, DO, counter and frequency values
                        // are all shown here and the scaled label is cleared. On devices with
                        // analog channels, the chain below shows no counter or frequency values.
                        if ((m_iAiTotal == 0) && (m_iAoTotal == 0)) // 設備無ai
                        {
                            if (m_Rules[m_IdxRule].byInputType[i] == 1) //DI_Bit
                            {
                                if (bDi != null)
                                {
                                    if (bDi[icountChl] == true)
                                    {
                                        labInput_All[i].Text = "True";
                                    }
                                    else
                                    {
                                        labInput_All[i].Text = "False";
                                    }
                                }
                                else
                                {
                                    labInput_All[i].Text = "Fail";
                                }
                            }
                            else if (m_Rules[m_IdxRule].byInputType[i] == 8) //DO_Bit
                            {
                                if (bDo != null)
                                {
                                    if (bDo[icountChl] == true)
                                    {
                                        labInput_All[i].Text = "True";
                                    }
                                    else
                                    {
                                        labInput_All[i].Text = "False";
                                    }
                                }
                                else
                                {
                                    labInput_All[i].Text = "Fail";
                                }
                            }
                            else if (m_Rules[m_IdxRule].byInputType[i] == 2) //Counter
                            {
                                // If the counter read failed, fCnt[i] keeps its initial 0, so the
                                // label shows 0 instead of "Fail".
                                labInput_All[i].Text = fCnt[i].ToString();
                            }
                            else if (m_Rules[m_IdxRule].byInputType[i] == 3) //Frequency
                            {
                                labInput_All[i].Text = fFrq[i].ToString();
                            }
                            else
                            {
                                labInput_All[i].Text = "";
                            }
                            // The scaled label is only used for analog inputs, so it is cleared
                            // for every input on this path.
                            labInputS_All[i].Text = "";
                        }
                        else if (m_Rules[m_IdxRule].byInputType[i] == 4) // 規則input是屬於 ai
                        {
                            if (iAi != null) // 確保接收資料不為null
                            {
                                // A channel switched off in m_bChEnabled shows "Disable" instead
                                // of a value.
                                if (m_bChEnabled[icountChl]) // 判斷通道開關是否啟用
                                {
                                    if (m_Rules[m_IdxRule].byInputType[i] == 4) //AI
                                    {
                                        // RefreshAiSingleChannel receives the label by reference,
                                        // along with the already-scaled value for that channel,
                                        // and writes the engineering value into it.
                                        RefreshAiSingleChannel(icountChl, ref labInput_All[i], fAi[icountChl]);
                                        float fLowScale;
                                        float fHighScale;
                                        float fScalingVaule = 0;
                                        fLowScale = ruleD.Get_ScalingsF(0); //取得已經設定的低標
                                        fHighScale = ruleD.Get_ScalingsF(1); //取得已經設定的高標
                                        if ((fLowScale == 0) && (fHighScale == 0))
                                        {
                                            //此規則內便是沒有設定低標與高標，所以會不執行以下換算
                                            labInputS_All[i].Text = "";
                                        }
                                        else
                                        {
                                            // Linear map of the raw 0..65535 register onto the
                                            // rule's low..high scale. For example, low 0, high 100
                                            // and raw 32768 give 32768 * 100 / 65535 ≈ 50.0008,
                                            // shown as "50.001".
                                            fScalingVaule = fLowScale + Convert.ToSingle(iAi[icountChl] * (fHighScale - fLowScale) / 65535);
                                            labInputS_All[i].Text = fScalingVaule.ToString("0.000");
                                        }
                                    }
                                    else
                                    {
                                        labInput_All[i].Text = "";
                                        labInputS_All[i].Text = "";
                                    }
                                }
                                else
                                {
                                    labInput_All[i].Text = "Disable";
                                    labInputS_All[i].Text = "";
                                }
                            }
                            else // 資料為null fail
                            {
                                labInput_All[i].Text = "Fail";
                                labInputS_All[i].Text = "";
                            }
                        }
                        else if (m_Rules[m_IdxRule].byInputType[i] == 11) // 規則input是屬於 ao
                        {
                            if (iAo != null) // 確保接收資料不為null
                            {
                                // Same display as the AI path, but there is no channel-enabled
                                // check for AO.
                                RefreshAoSingleChannel(icountChl, ref labInput_All[i], fAo[icountChl]);
                                float fLowScale;
                                float fHighScale;
                                float fScalingVaule = 0;
                                fLowScale = ruleD.Get_ScalingsF(0); //取得已經設定的低標
                                fHighScale = ruleD.Get_ScalingsF(1); //取得已經設定的高標
                                if ((fLowScale == 0) && (fHighScale == 0))
                                {
                                    //此規則內便是沒有設定低標與高標，所以會不執行以下換算
                                    labInputS_All[i].Text = "";
                                }
                                else
                                {
                                    // Same 0..65535 linear mapping as AI, applied to the raw AO
                                    // register.
                                    fScalingVaule = fLowScale + Convert.ToSingle(iAo[icountChl] * (fHighScale - fLowScale) / 65535);
                                    labInputS_All[i].Text = fScalingVaule.ToString("0.000");
                                }
                            }
                            else // 資料為null fail
                            {
                                labInput_All[i].Text = "Fail";
                                labInputS_All[i].Text = "";
                            }
                        }
                        else if (m_Rules[m_IdxRule].byInputType[i] == 1) // 規則input是屬於 di bit value
                        {
                            // On devices that do have analog channels, DI and DO bits still show
                            // True or False, but the scaled label is left as it was.
                            if (bDi != null) // 確保接收資料不為null
                            {
                                if (bDi[icountChl] == true)
                                {
                                    labInput_All[i].Text = "True";
                                }
                                else
                                {
                                    labInput_All[i].Text = "False";
                                }
                            }
                            else // 資料為null fail
                            {
                                labInput_All[i].Text = "Fail";
                            }
                        }
                        else if (m_Rules[m_IdxRule].byInputType[i] == 8) // 規則input是屬於 do bit value
                        {
                            if (bDo != null) // 確保接收資料不為null
                            {
                                if (bDo[icountChl] == true)
                                {
                                    labInput_All[i].Text = "True";
                                }
                                else
                                {
                                    labInput_All[i].Text = "False";
                                }
                            }
                            else // 資料為null fail
                            {
                                labInput_All[i].Text = "Fail";
                            }
                        }
                        else
                        {
                            // Counter, frequency and other types land here on devices with analog
                            // channels and show blank labels.
                            labInput_All[i].Text = "";
                            labInputS_All[i].Text = "";
                        }
                    }
                    else
                    {
                        // The input's detail is not a comparison, so nothing is shown for it.
                        labInput_All[i].Text = "";
                        labInputS_All[i].Text = "";
                    }
                }
            }
            // Reached even if some reads failed; those failures are visible only in the labels and
            // the status bar text.
            return true;
        }


        /// <summary>
        /// One polling step. It copies the previous status bits and change counters, then fetches
        /// new ones via the UDP status command. Only if that succeeds is RefreshInputValue called,
        /// because &amp;&amp; short-circuits. Each rule whose change counter moved gets a
        /// transition code in m_iStatusChange, and each rule whose counter stayed the same gets 0.
        /// Any exception is caught, reported in the status bar and turned into false.
        /// </summary>
        private bool RefreshMonitoring_Polling()
        {
            try
            {
                int i = 0;
                byte[] byStatusTemp = null;
                bool[][] strStatusTemp = null;
                // The copies are taken only when a previous poll left both fields set. On the
                // first poll, or after a failed status read (which nulls both out-fields), this
                // step only reloads the fields and leaves m_iStatusChange unchanged.
                if (m_bStatus != null && m_byStatusChangeNum != null)
                {
                    byStatusTemp = new byte[m_byStatusChangeNum.Length];
                    Array.Copy(m_byStatusChangeNum, 0, byStatusTemp, 0, m_byStatusChangeNum.Length);

                    strStatusTemp = new bool[m_byStatusChangeNum.Length][];
                    for (i = 0; i < m_byStatusChangeNum.Length; i++)
                    {
                        strStatusTemp[i] = new bool[8];
                    }

                    for (i = 0; i < m_byStatusChangeNum.Length; i++)
                    {
                        Array.Copy(m_bStatus[i], 0, strStatusTemp[i], 0, 8);
                    }

                    // The change array is allocated once, and only for a 16-rule layout, the only
                    // size GetLogicProgressStatus accepts.
                    if (m_iStatusChange == null)
                    {
                        if (m_byStatusChangeNum.Length == 16)
                        {
                            m_iStatusChange = new int[m_byStatusChangeNum.Length];
                        }
                    }
                }

                // get logic status
                if (GetLogicProgressStatus(out m_bStatus, out m_byStatusChangeNum) == true && RefreshInputValue() == true)
                {
                    // Value is correct
                    if (m_bStatus != null && m_byStatusChangeNum != null && strStatusTemp != null && byStatusTemp != null)
                    {
                        // Runs only when both the old copies and the new arrays exist, so there is
                        // a previous status to compare against.
                        for (i = 0; i < m_iStatusChange.Length; i++)
                        {
                            // A different change counter means the rule's stage changed since the
                            // last poll, even if the bits happen to look alike.
                            if (byStatusTemp[i] - m_byStatusChangeNum[i] != 0)
                            {
                                // Status bits 0..2 mark the input stage, bit 3 the condition and
                                // bits 4..6 the actions. The code is 1..9 for from-stage times
                                // to-stage: input 1..3, condition 4..6, actions 7..9, each ordered
                                // to input, condition, actions. Code 10 covers a change where
                                // either side has none of these bits set.
                                if (strStatusTemp[i][0] == true || strStatusTemp[i][1] == true || strStatusTemp[i][2] == true)
                                {
                                    // 規則改變 INPUT
                                    if (m_bStatus[i][0] == true || m_bStatus[i][1] == true || m_bStatus[i][2] == true)
                                    {
                                        m_iStatusChange[i] = 1;
                                    }
                                    else if (m_bStatus[i][3] == true)
                                    {
                                        m_iStatusChange[i] = 2; // 規則改變 INPUT to CONDITION
                                    }
                                    else if (m_bStatus[i][4] == true || m_bStatus[i][5] == true || m_bStatus[i][6] == true)
                                    {
                                        m_iStatusChange[i] = 3; // 規則改變 INPUT to ACTIONS
                                    }
                                    else
                                    {
                                        m_iStatusChange[i] = 10; // 規則改變
                                    }
                                }
                                else if (strStatusTemp[i][3] == true)
                                {
                                    // 規則改變 CONDITION
                                    if (m_bStatus[i][0] == true || m_bStatus[i][1] == true || m_bStatus[i][2] == true)
                                    {
                                        m_iStatusChange[i] = 4; // 規則改變 CONDITION to INPUT
                                    }
                                    else if (m_bStatus[i][3] == true)
                                    {
                                        m_iStatusChange[i] = 5;
                                    }
                                    else if (m_bStatus[i][4] == true || m_bStatus[i][5] == true || m_bStatus[i][6] == true)
                                    {
                                        m_iStatusChange[i] = 6; // 規則改變 CONDITION to ACTIONS
                                    }
                                    else
                                    {
                                        m_iStatusChange[i] = 10; // 規則改變
                                    }
                                }
                                else if (strStatusTemp[i][4] == true || strStatusTemp[i][5] == true || strStatusTemp[i][6] == true)
                                {
                                    // 規則改變 ACTIONS 
                                    if (m_bStatus[i][0] == true || m_bStatus[i][1] == true || m_bStatus[i][2] == true)
                                    {
                                        m_iStatusChange[i] = 7; // 規則改變 ACTIONS to INPUT
                                    }
                                    else if (m_bStatus[i][3] == true)
                                    {
                                        m_iStatusChange[i] = 8; // 規則改變 ACTIONS to CONDITION
                                    }
                                    else if (m_bStatus[i][4] == true || m_bStatus[i][5] == true || m_bStatus[i][6] == true)
                                    {
                                        m_iStatusChange[i] = 9;
                                    }
                                    else
                                    {
                                        m_iStatusChange[i] = 10; // 規則改變
                                    }
                                }
                                else
                                {
                                    m_iStatusChange[i] = 10; // 規則改變
                                }
                            }
                            else
                            {
                                // 0 marks a rule with no change since the previous poll.
                                m_iStatusChange[i] = 0;
                            }
                        }
                    }

                    return true;
                }
            }
            catch
            {
                // Any exception, such as from the Modbus or UDP calls, lands here, and the method
                // returns false below.
                m_statusBarMain.Items[2].Text = "RefreshMonitoring_RulesLight() failed"; ;
            }
            // Reached after a caught exception, or when either the status read or
            // RefreshInputValue fails.
            return false;
        }


        /// <summary>
        /// Shows or hides every monitoring indicator at once: 7 stage lights, 16 rules × 3 rule
        /// lights, and the 3 pairs of input value labels. These fixed counts must match the sizes
        /// of the control arrays.
        /// </summary>
        private void ShowAllMonitorInfo(bool bShow)
        {
            int i = 0;

            // refresh produce indicators
            for (i = 0; i < 7; i++)
            {
                pBoxSLight_All[i].Visible = bShow;
            }

            // refresh light indicator
            for (i = 0; i < 16; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    pBoxRL_All[i][j].Visible = bShow;
                }
            }

            // refresh Inputl numeric 
            for (i = 0; i < 3; i++)
            {
                labInput_All[i].Visible = bShow;
                labInputS_All[i].Visible = bShow;
            }
        }


        /// <summary>
        /// Unpacks each rule's status byte into 8 booleans. Element 0 is the most significant bit,
        /// matching the bit positions RefreshMonitoring_Polling tests.
        /// </summary>
        private bool GetLogicProgressStatus(out bool[][] o_bStatus, out byte[] o_byChangeNum)
        {
            o_bStatus = null;
            o_byChangeNum = null;
            int i, j;
            // The byte-level overload sends the request. o_byChangeNum is passed straight through,
            // so the caller gets the change counters without any conversion.
            if (GetLogicProgressStatus(out byte[] byTemp, out o_byChangeNum))
            {
                o_bStatus = new bool[byTemp.Length][];
                for (i = 0; i < o_bStatus.Length; i++)
                {
                    o_bStatus[i] = new bool[8];
                }

                for (i = 0; i < o_bStatus.Length; i++)
                    for (j = 0; j < 8; j++)
                    {
                        // For example, status byte 0xA0 (1010 0000) gives [true, false, true,
                        // false, false, false, false, false].
                        o_bStatus[i][j] = Convert.ToBoolean((byTemp[i] >> (7 - j)) & 0x01);
                    }
                return true;
            }

            return false;
        }


        /// <summary>
        /// Sends the "$01VP" request over UDP (module id 1 formatted as two hex digits) and parses
        /// per-rule status and change counter bytes from the reply. It succeeds only for a reply
        /// that starts with '&gt;' (0x3E), is longer than 36 bytes, and reports exactly 16 rules.
        /// </summary>
        private bool GetLogicProgressStatus(out byte[] o_byStatus, out byte[] o_byChangeNum)
        {
            o_byStatus = null;
            o_byChangeNum = null;
            int modId = 1;
            string strRun = "$" + modId.ToString("X02") + "VP" + "\r";
            byte[] btIn = Encoding.ASCII.GetBytes(strRun);
            if (adamUDP.Send(btIn, btIn.Length))
            {
                byte[] Buffer = new byte[1200];
                // More than 36 bytes ensures the last pair read below, at index 4 + 15 * 2 + 1 =
                // 35, was received.
                if (adamUDP.Receive(Buffer, out int iRead) && iRead > 36 && Buffer[0] == 0x3E)
                {
                    byte byRuleNum = Buffer[3];
                    // Byte 3 holds the rule count. Any count other than 16 is rejected and both
                    // outputs stay null.
                    if (byRuleNum == 16)
                    {
                        o_byStatus = new byte[byRuleNum];
                        o_byChangeNum = new byte[byRuleNum];
                        for (int i = 0; i < byRuleNum; i++)
                        {
                            // The reply holds rule pairs from byte 4 onward: status at 4 + 2i and
                            // change counter at 5 + 2i. For example, rule 2 uses bytes 8 and 9.
                            o_byStatus[i] = Buffer[4 + i * 2];
                            o_byChangeNum[i] = Buffer[4 + i * 2 + 1];
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A failed or short reply adds a 100 ms pause before returning false, which
                    // delays the caller's next attempt.
                    Thread.Sleep(100);
                }
            }
            return false;
        }


        /// <summary>
        /// Sends "$01Ve" over UDP and decodes 16 auxiliary flags and 16 32-bit timers. It requires
        /// a reply starting with '&gt;', longer than 74 bytes, with both counts equal to 16;
        /// otherwise it pauses 100 ms and returns false with null outputs.
        /// </summary>
        private bool GetLogicProgressItem(out bool[] o_bAuxFlag, out uint[] o_iTimer)
        {
            o_bAuxFlag = null;
            o_iTimer = null;
            int modId = 1;
            string strRun = "$" + modId.ToString("X02") + "Ve" + "\r";
            byte[] btIn = Encoding.ASCII.GetBytes(strRun);
            if (adamUDP.Send(btIn, btIn.Length))
            {
                byte[] Buffer = new byte[1200];
                if (adamUDP.Receive(Buffer, out int iRead) && iRead > 74 && Buffer[0] == 0x3E)
                {
                    // Byte 6 holds the flag count and byte 10 the timer count. Bytes 7 and 8 hold
                    // the flag bits, and the timers follow from byte 11.
                    byte byFlagNum = Buffer[6];
                    byte byTimeNum = Buffer[10];

                    if ((byFlagNum == 16) && (byTimeNum == 16))
                    {
                        o_bAuxFlag = new bool[byFlagNum];
                        o_iTimer = new uint[byTimeNum];

                        byte byFlag1 = Buffer[7];
                        byte byFlag2 = Buffer[8];
                        // Byte 7 is the high half and byte 8 the low half, and flag i is bit i of
                        // the combined value. For example, bytes 0x01 and 0x80 give 0x0180, which
                        // sets flags 7 and 8.
                        uint uiTemp = Convert.ToUInt32(byFlag1) << 8;
                        uiTemp += byFlag2;
                        for (int i = 0; i < byFlagNum; i++)
                        {
                            if (((uiTemp >> i) & 1) > 0)
                            {
                                o_bAuxFlag[i] = true;
                            }
                            else
                            {
                                o_bAuxFlag[i] = false;
                            }
                        }

                        for (int i = 0; i < byTimeNum; i++)
                        {
                            // Each timer is four bytes, most significant first. Timer 15 ends at
                            // byte 15 * 4 + 14 = 74, which the iRead > 74 check covers. For
                            // example, bytes 00 00 01 2C give 300.
                            o_iTimer[i] = Convert.ToUInt32(Buffer[i * 4 + 11]) << 24;
                            o_iTimer[i] |= Convert.ToUInt32(Buffer[i * 4 + 12]) << 16;
                            o_iTimer[i] |= Convert.ToUInt32(Buffer[i * 4 + 13]) << 8;
                            o_iTimer[i] |= Buffer[i * 4 + 14];
                        }
                        return true;
                    }
                }
                Thread.Sleep(100);
            }
            return false;
        }


        /// <summary>
        /// Same request and flag/timer decoding as the two-output overload. It also reads 8
        /// auxiliary counters and requires the counter count byte to equal 8.
        /// </summary>
        private bool GetLogicProgressItem(out bool[] o_bAuxFlag, out uint[] o_iTimer, out uint[] o_iCounter)
        {
            o_bAuxFlag = null;
            o_iTimer = null;
            o_iCounter = null;
            int modId = 1;
            string strRun = "$" + modId.ToString("X02") + "Ve" + "\r";
            byte[] btIn = Encoding.ASCII.GetBytes(strRun);
            if (adamUDP.Send(btIn, btIn.Length))
            {
                byte[] Buffer = new byte[1200];
                if (adamUDP.Receive(Buffer, out int iRead) && iRead > 74 && Buffer[0] == 0x3E)
                {
                    byte byFlagNum = Buffer[6];
                    byte byTimeNum = Buffer[10];
                    // The counter count follows the last timer byte (74), and the counters start
                    // at byte 76.
                    byte byCounterNum = Buffer[75];

                    if ((byFlagNum == 16) && (byTimeNum == 16) && (byCounterNum == 8))
                    {
                        o_bAuxFlag = new bool[byFlagNum];
                        o_iTimer = new uint[byTimeNum];
                        o_iCounter = new uint[byCounterNum];

                        byte byFlag1 = Buffer[7];
                        byte byFlag2 = Buffer[8];
                        uint uiTemp = Convert.ToUInt32(byFlag1) << 8;
                        uiTemp += byFlag2;
                        for (int i = 0; i < byFlagNum; i++)
                        {
                            if (((uiTemp >> i) & 1) > 0)
                            {
                                o_bAuxFlag[i] = true;
                            }
                            else
                            {
                                o_bAuxFlag[i] = false;
                            }
                        }

                        for (int i = 0; i < byTimeNum; i++)
                        {
                            o_iTimer[i] = Convert.ToUInt32(Buffer[i * 4 + 11]) << 24;
                            o_iTimer[i] |= Convert.ToUInt32(Buffer[i * 4 + 12]) << 16;
                            o_iTimer[i] |= Convert.ToUInt32(Buffer[i * 4 + 13]) << 8;
                            o_iTimer[i] |= Buffer[i * 4 + 14];
                        }

                        for (int i = 0; i < byCounterNum; i++)
                        {
                            // Counters use the same four-byte, most-significant-first layout as
                            // the timers. Counter i starts at byte 76 + 4i, so counter 7 spans
                            // bytes 104..107.
                            o_iCounter[i] = Convert.ToUInt32(Buffer[i * 4 + 76]) << 24;
                            o_iCounter[i] |= Convert.ToUInt32(Buffer[i * 4 + 77]) << 16;
                            o_iCounter[i] |= Convert.ToUInt32(Buffer[i * 4 + 78]) << 8;
                            o_iCounter[i] |= Buffer[i * 4 + 79];
                        }
                        return true;
                    }
                }
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Sends "#01VD" followed by the status as two hex digits. For example, status 1 sends
        /// "#01VD01\r". It returns true only when the reply starts with '&gt;' and is longer than 2
        /// bytes.
        /// </summary>
        public bool SetLogicStatus(byte i_byStatus)
        {
            byte[] Buffer = new byte[1200];

            int modId = 1;
            string strRun = "#" + modId.ToString("X02") + "VD" + i_byStatus.ToString("X02") + "\r";
            byte[] btIn = Encoding.ASCII.GetBytes(strRun);
            if (adamUDP.Send(btIn, btIn.Length))
            {
                // Any other reply, or none, is treated as failure after a 100 ms pause.
                if (adamUDP.Receive(Buffer, out int iRead) && iRead > 2 && Buffer[0] == 0x3E)
                {
                    return true;
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            return false;
        }

        /// <summary>
        /// Sends "$01VD" and returns the status the module reports. o_byStatus stays 0 when the
        /// send or receive fails.
        /// </summary>
        public bool GetLogicStatus(out byte o_byStatus)
        {
            byte[] Buffer = new byte[1200];
            o_byStatus = 0x00;

            int modId = 1;
            string strRun = "$" + modId.ToString("X02") + "VD" + "\r";
            byte[] btIn = Encoding.ASCII.GetBytes(strRun);
            if (adamUDP.Send(btIn, btIn.Length))
            {
                if (adamUDP.Receive(Buffer, out int iRead) && iRead > 4 && Buffer[0] == 0x3E)
                {
                    byte[] Str = new byte[2];
                    Str[0] = Buffer[3];
                    Str[1] = Buffer[4];

                    // Reply bytes 3 and 4 are two ASCII hex digits parsed as base 16. For example,
                    // "1F" gives 31. A non-hex pair throws a FormatException from Convert.ToByte.
                    byte by = Convert.ToByte(System.Text.Encoding.ASCII.GetString(Str, 0, Str.Length), 16);
                    o_byStatus = by;
                    return true;
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            return false;
        }

        /// <summary>
        /// Picks each rule's icon from two properties: time unit 0 (disabled) and condition type
        /// 0x05 (the rule chains to the next rule). The mapping is disabled + chained → image 3,
        /// disabled → 2, enabled + chained → 1, enabled → 0. The loop runs over pBoxRuleAll, so
        /// m_Rules and labRule_All need at least as many entries.
        /// </summary>
        private void RefreshPicBoxRules()  //顯示規則上面的icon
        {
            for (int i = 0; i < pBoxRuleAll.Length; i++)
            {
                // A time unit of 0 is what marks a rule as disabled; RefreshPanelSingle clears the
                // enable checkbox in the same case.
                if (m_Rules[i].iTimeUnit == 0)  //檢查是否是disable
                {
                    if (m_Rules[i].byConditionType == 0x05)   //檢查condition的目標是否是此條規則"To Rule"
                    {
                        pBoxRuleAll[i].Image = imgList_Rule.Images[3];
                    }
                    else
                    {
                        pBoxRuleAll[i].Image = imgList_Rule.Images[2];
                    }
                }
                else if (m_Rules[i].byConditionType == 0x05)   //檢查condition的目標是否是此條規則"To Rule"
                {
                    pBoxRuleAll[i].Image = imgList_Rule.Images[1];
                }
                else
                {
                    pBoxRuleAll[i].Image = imgList_Rule.Images[0];
                }

                // highlight the selected rule label
                if (i == m_IdxRule)
                {
                    labRule_All[i].BorderStyle = BorderStyle.FixedSingle;
                    labRule_All[i].BackColor = Color.Lime;
                }
                else
                {
                    labRule_All[i].BorderStyle = BorderStyle.None;
                    labRule_All[i].BackColor = Color.WhiteSmoke;
                }

                // Sent to the back of the z-order so the rule label and any other control
                // overlapping the icon stay drawn above it.
                pBoxRuleAll[i].SendToBack();

            }
        }

        /// <summary>
        /// Makes i_RuleIdx the current rule and loads it into the editor: the rule icons, the time
        /// unit and enable state, the reverse option, the three input and output boxes, the logic
        /// and condition boxes, and the note text.
        /// </summary>
        protected void RefreshPanelSingle(int i_RuleIdx)
        {
            // Set first because RefreshPicBoxRules and RefreshPicBoxInput both read m_IdxRule to
            // find the selected rule.
            m_IdxRule = i_RuleIdx;

            RefreshPicBoxRules();

            RuleClass ruleC = m_Rules[m_IdxRule];

            gbxRuleSetting.Text = "Rule " + Convert.ToString(m_IdxRule + 1);

            // 設定時間 (單位0.1秒)
            numUD_TimeUnit.Value = ruleC.iTimeUnit;
            // The enable checkbox is derived from the time unit alone: 0 means disabled, and any
            // other value means enabled.
            if (numUD_TimeUnit.Value == 0)
                chbxEnable.Checked = false;
            else
                chbxEnable.Checked = true;

            // 動作反轉選項
            if (ruleC.byReverseDigitalVal == 1)
            {
                chbxReverseDigitalVal.Checked = true;
            }
            else
            {
                chbxReverseDigitalVal.Checked = false;
            }


            for (int i = 0; i < 3; i++)
            {
                // Input view,name,value,image
                RefreshPicBoxInput(i, ruleC.byInputType[i]);

                // Output view,name,value,image
                RefreshPicBoxOutput(i, ruleC.byOutputType[i]);
            }

            // Logic view
            RefreshPicBoxLogic(ruleC.byLogicType);

            // Condition view
            RefreshPicBoxCondition(ruleC.byConditionType, ruleC.iConditionParameter);

            // Runs after RefreshPicBoxOutput so that, for a "To Rule" condition, it overwrites
            // output slot 1 with the next rule. Titles are 1-based: rule index 3 shows "Rule 4" in
            // the group box and "Rule5" here.
            if (m_Rules[m_IdxRule].byConditionType == 0x05)  //To Rule
            {
                pBoxOutputAll[1].Text = "Rule" + Convert.ToString(m_IdxRule + 2);
                pBoxOutputAll[1].ImageIndex = 10;
            }
            
            //放Notes上去
            txtRuleNote.Text = m_strRuleNoteAll[m_IdxRule];
        }

        /// <summary>
        /// Sets one input box's caption (type prefix plus the rule's channel index) and image for
        /// the given input type code. It shows the NOT marker only for DI, DO and auxiliary flag
        /// inputs whose post-operation type is 5.
        /// </summary>
        private void RefreshPicBoxInput(int i_IdxInput, byte i_InputType)
        {
            int iIndex = m_Rules[m_IdxRule].byInputIdxCh[i_IdxInput];
            RuleDetailsClass ruleD = m_Rules[m_IdxRule].ruleDetails[i_IdxInput];
            if (i_InputType == 0) // NOP
            {
                pBoxInputAll[i_IdxInput].Text = "NOP";
                pBoxInputAll[i_IdxInput].ImageIndex = 14;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 1) // DI
            {
                pBoxInputAll[i_IdxInput].Text = "DI" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 1;
                // Post-operation type 5 is the only value that shows the NOT marker.
                if(ruleD.byPostOperationType == 5)
                {
                    pBoxNotAll[i_IdxInput].Visible = true;
                }
                else
                {
                    pBoxNotAll[i_IdxInput].Visible = false;
                }
            }
            else if (i_InputType == 2) // DI counter
            {
                pBoxInputAll[i_IdxInput].Text = "DiCtr" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 5;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 10) // Counter
            {
                pBoxInputAll[i_IdxInput].Text = "Ctr" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 15;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 3) // DI frequency
            {
                pBoxInputAll[i_IdxInput].Text = "DiFreq" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 6;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 6) // Rule
            {
                pBoxInputAll[i_IdxInput].Text = "Rule" + Convert.ToString(m_IdxRule);
                pBoxInputAll[i_IdxInput].ImageIndex = 10;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 8) // DO
            {
                pBoxInputAll[i_IdxInput].Text = "DO" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 2;
                if (ruleD.byPostOperationType == 5)
                {
                    pBoxNotAll[i_IdxInput].Visible = true;
                }
                else
                {
                    pBoxNotAll[i_IdxInput].Visible = false;
                }
            }
            else if (i_InputType == 4) // AI
            {
                pBoxInputAll[i_IdxInput].Text = "AI" + iIndex.ToString();
                // The 6018 and 518 models use image 11 for AI; other models share image 3 with AO.
                if((int)m_Adam6000Type == 6018 || (int)m_Adam500Type == 518)
                {
                    pBoxInputAll[i_IdxInput].ImageIndex = 11;
                }
                else
                {
                    pBoxInputAll[i_IdxInput].ImageIndex = 3;
                }
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 11) // AO
            {
                pBoxInputAll[i_IdxInput].Text = "AO" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 3;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 7) // Auxiliary timer
            {
                pBoxInputAll[i_IdxInput].Text = "Time" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 9;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
            else if (i_InputType == 9) // Auxiliary flag
            {
                pBoxInputAll[i_IdxInput].Text = "AuxFlag" + iIndex.ToString();
                pBoxInputAll[i_IdxInput].ImageIndex = 13;
                if (ruleD.byPostOperationType == 5)
                {
                    pBoxNotAll[i_IdxInput].Visible = true;
                }
                else
                {
                    pBoxNotAll[i_IdxInput].Visible = false;
                }
            }
            else
            {
                // An unrecognised input type code shows a placeholder caption and image 12.
                pBoxInputAll[i_IdxInput].Text = "*****";
                pBoxInputAll[i_IdxInput].ImageIndex = 12;
                pBoxNotAll[i_IdxInput].Visible = false;
            }
        }
    }
}
