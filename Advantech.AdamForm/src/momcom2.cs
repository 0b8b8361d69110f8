/*
 * Runs a packet request/response exchange over an AdamSocket: hello, partition activation, reboot,
 * offline, and a chunked download with init, update and final steps. The AdvRomMonCmdSet* helpers
 * prepare an outgoing packet in the pkg1_* fields of an EVA_ROMMON_CTX2. AdvRomMonSend sends that
 * packet and, when the command needs a reply, reads one through AdvRomMonRecv. AdvRomMonRecv is a
 * state machine that reads each packet field via AdvRomMonRecvByNum and then answers through an
 * AdvRomMonSendResponse overload, which calls AdvRomMonSend again. The context is passed by ref
 * through every call and carries cursors, lengths and running checksums between them;
 * AdvRomMonInit must run first to bind the socket.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Advantech.Adam;
using System.IO;
using System.Windows;

namespace Advantech.AdamForm
{
    public class momcom2
    {
        /// <summary>
        /// AdvRomMonInit stores this socket, and AdvRomMonSend and AdvRomMonRecvByNum use it. Until
        /// Init runs the field is null, so those calls throw NullReferenceException.
        /// </summary>
        private AdamSocket m_adamEVA;

        public momcom2()
        {
        }

        /// <summary>
        /// Puts the context into the idle state with empty send and receive counters, zero
        /// checksums and UNKNOWN commands on both sides, then binds the socket that every later
        /// call on this instance uses. Fields outside this list, such as download_sum and
        /// total_len, keep their values. Always returns OK.
        /// </summary>
        public int AdvRomMonInit(ref EVA_ROMMON_CTX2 ctx, AdamSocket adamSocket)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;

            ctx.status = (byte)AdvRomMonState.ADVROMMON_STATUS_IDLE;
            ctx.sk = 0;
            ctx.length0 = ctx.length1 = 0;
            ctx.cursor0 = ctx.cursor1 = 0;
            ctx.checksum0 = ctx.checksum1 = 0;
            ctx.pkg1_command = ctx.pkg0_command = (ushort)AdvRomMonCmd.ADVROMMON_CMD_UNKNOWN;
            ctx.pkg1_length = ctx.pkg0_length = 0;

            m_adamEVA = adamSocket;
            return ret;
        }

        /// <summary>
        /// Sends the packet staged in ctx, meaning the bytes from cursor1 up to length1. Depending
        /// on the command that was sent, it then reads and checks the peer's reply through
        /// AdvRomMonRecv. Returns -2 if the socket send fails, a receive or protocol error code if
        /// the reply is missing or wrong, and OK otherwise.
        /// </summary>
        public int AdvRomMonSend(ref EVA_ROMMON_CTX2 ctx)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;
            // Holds exactly the unsent part: for a HELLO_A staged by AdvRomMonCmdSet, length1 is
            // 13 and cursor1 is 0, so 13 bytes go out. When cursor1 already equals length1, the
            // array is empty, the loop is skipped, and the reply handling below still runs.
            byte[] arr = new byte[ctx.length1 - ctx.cursor1];

            while (ctx.cursor1 < ctx.length1)
            {
                // The outgoing bytes are taken from ctx.data starting 0x837 bytes past cursor1, so
                // the staged packet has to be present at that offset in the buffer.
                Array.Copy(ctx.data, ctx.cursor1 + 0x837, arr, 0, ctx.length1 - ctx.cursor1);
                // One Send call carries the whole remainder. On success cursor1 jumps to length1
                // and the loop ends; on failure the method returns -2 without waiting for any
                // reply.
                if (m_adamEVA.Send(arr, ctx.length1 - ctx.cursor1) == true)
                {
                    ctx.cursor1 += ctx.length1 - ctx.cursor1;
                }
                else
                {
                    ret = -2;
                    break;
                }
            }

            if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                // The switch value is the command just sent; it decides whether a reply is awaited
                // and which reply command counts as success.
                switch (ctx.pkg1_command)
                {
                    //NO RESPONSE NEEDED
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B:
                    // Every packet AdvRomMonSendResponse stages is HELLO_B, ACK or NACK. So when
                    // AdvRomMonRecv answers a request through AdvRomMonSend, it never waits for
                    // another reply, and the recursion stops after one level.
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK:
                        break;

                    //RESPONSE NEEDED
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_A:
                        // A HELLO_A must be answered with HELLO_B; a cleanly received packet
                        // carrying any other command becomes ERR_PROTOCOL.
                        ret = AdvRomMonRecv(ref ctx);
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK && ctx.pkg0_command != (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B)
                            ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_UPDATE:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_OFFLINE:
                        // The reply passes through the whole AdvRomMonRecv path, including its own
                        // AdvRomMonSendResponse. An ACK or NACK reply stages nothing there. A BUSY
                        // reply hits that method's default case, so a NACK is sent back before
                        // ERR_BUSY is returned here.
                        ret = AdvRomMonRecv(ref ctx);

                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            switch (ctx.pkg0_command)
                            {
                                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK:
                                    break;
                                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK:
                                    // pkg1_command still holds the command sent here, because a
                                    // NACK reply makes AdvRomMonSendResponse stage no packet. A
                                    // NACK to DOWNLOAD_INIT is reported as ERR_IMAGE_SIZE, and a
                                    // NACK to any other command in this group as ERR_CHECKSUM.
                                    if (ctx.pkg1_command == (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT)
                                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                                    else
                                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_CHECKSUM;
                                    break;
                                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_BUSY:
                                    ret = (int)AdvRomMonErr.ADVROMMON_ERR_BUSY;
                                    break;
                                default:
                                    ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                                    break;
                            }

                        }

                        break;

                    default:
                        // Commands not listed above, including UNKNOWN, must be answered with ACK;
                        // any other received command becomes ERR_PROTOCOL.
                        ret = AdvRomMonRecv(ref ctx);
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK && ctx.pkg0_command != (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK)
                            ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                        break;
                }
            }

            return ret;
        }

        public int AdvRomMonFinal(ref EVA_ROMMON_CTX2 ctx)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;

            ctx.status = (byte)AdvRomMonState.ADVROMMON_STATUS_IDLE;
            ctx.sk = 0;
            ctx.length0 = ctx.length1 = 0;
            ctx.cursor0 = ctx.cursor1 = 0;
            ctx.checksum0 = ctx.checksum1 = 0;
            ctx.pkg1_command = ctx.pkg0_command = (ushort)AdvRomMonCmd.ADVROMMON_CMD_UNKNOWN;
            ctx.pkg1_length = ctx.pkg0_length = 0;

            return ret;
        }

        /// <summary>
        /// Reads one complete packet from the socket into ctx and answers it. Each pass of the loop
        /// handles the current ctx.status, moving from idle through header, control, command,
        /// length and message to the response step. The method only returns after the response step
        /// or an unknown state. The returned code comes from the response step, so a receive or
        /// parse error other than -1, -2 or -3 is answered with a NACK before it is reported.
        /// </summary>
        public int AdvRomMonRecv(ref EVA_ROMMON_CTX2 ctx)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;
            int stat = 0;

            while (stat == 0)
            {
                switch (ctx.status)
                {
                    // Starts a new packet at the front of the receive buffer: length0 and cursor0
                    // restart at zero, so bytes buffered for an earlier packet are not carried
                    // over. The received command and length are cleared too.
                    case (byte)AdvRomMonState.ADVROMMON_STATUS_IDLE:
                        ctx.length0 = ctx.cursor0 = 0;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER;
                        ctx.pkg0_command = ctx.pkg0_length = 0;
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER:
                        // Field sizes come from AdvRomMonProtocol members looked up by name at run
                        // time; Enum.Parse throws ArgumentException if a name does not exist in
                        // the enum.
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_HEADER_LENGTH"));
                        // OK moves on to the next field. ERR_TIMEOUT, which AdvRomMonRecvByNum
                        // returns when the field is not yet fully buffered, leaves status
                        // unchanged, so the loop calls it again for the same field. Any other
                        // code, such as -2 from a failed or empty receive, jumps to the response
                        // step with that code in ret. Every field state below follows this
                        // pattern.
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            // The header bytes must decode as ASCII to exactly "EVA MON"; a
                            // mismatch is reported as ERR_RECV and answered with a NACK.
                            if (System.Text.Encoding.ASCII.GetString(ctx.pkg0_header) != "EVA MON")
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_RECV;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_CONTROL_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_COMMAND_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_LENGTH_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            // A length above ADVROMMON_PROTOCOL_MAX_MSG_LENGTH is rejected with
                            // ERR_IMAGE_SIZE. A length of zero skips the message state, so
                            // commands without a body go straight to the response. Anything from 1
                            // to the maximum is read next.
                            if (ctx.pkg0_length > (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_MAX_MSG_LENGTH"))
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else if (ctx.pkg0_length == 0)
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG:
                        // Reads exactly pkg0_length message bytes, which the length check has
                        // already bounded to between 1 and ADVROMMON_PROTOCOL_MAX_MSG_LENGTH.
                        ret = AdvRomMonRecvByNum(ref ctx, ctx.pkg0_length);
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            // The ParseMsg result replaces OK, so a body of the wrong size for its
                            // command reaches the response step as ERR_IMAGE_SIZE and is answered
                            // with a NACK.
                            ret = AdvRomMonParseMsg(ref ctx);
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE:
                        // The loop ends here. Status is set back to IDLE before the response is
                        // built, so the next call starts a fresh packet, and the receive result in
                        // ret is handed over as the response status.
                        stat = 1;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        ret = AdvRomMonSendResponse(ref ctx, ret);
                        break;
                    default:
                        // A status value that no state handles ends the call with ERR_PROTOCOL and
                        // no response, and resets to IDLE so the next call can start over.
                        stat = 1;
                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same receive state machine as the overload without a sink. Only the response step
        /// differs: it passes writeByteList so that each DOWNLOAD_UPDATE body is appended to it as
        /// a separate array.
        /// </summary>
        public int AdvRomMonRecv(ref EVA_ROMMON_CTX2 ctx, ref List<byte[]> writeByteList)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;
            int stat = 0;

            while (stat == 0)
            {
                switch (ctx.status)
                {
                    case (byte)AdvRomMonState.ADVROMMON_STATUS_IDLE:
                        ctx.length0 = ctx.cursor0 = 0;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER;
                        ctx.pkg0_command = ctx.pkg0_length = 0;
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_HEADER_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            if (System.Text.Encoding.ASCII.GetString(ctx.pkg0_header) != "EVA MON")
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_RECV;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_CONTROL_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_COMMAND_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_LENGTH_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            if (ctx.pkg0_length > (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_MAX_MSG_LENGTH"))
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else if (ctx.pkg0_length == 0)
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG:
                        ret = AdvRomMonRecvByNum(ref ctx, ctx.pkg0_length);
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ret = AdvRomMonParseMsg(ref ctx);
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE:
                        stat = 1;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        ret = AdvRomMonSendResponse(ref ctx, ret, ref writeByteList);
                        break;
                    default:
                        stat = 1;
                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same receive state machine as the first overload. The response step passes
        /// writeByteArray, which DOWNLOAD_INIT allocates and DOWNLOAD_UPDATE fills; it is passed by
        /// ref because the response step replaces it.
        /// </summary>
        public int AdvRomMonRecv(ref EVA_ROMMON_CTX2 ctx, ref byte[] writeByteArray)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;
            int stat = 0;

            while (stat == 0)
            {
                switch (ctx.status)
                {
                    case (byte)AdvRomMonState.ADVROMMON_STATUS_IDLE:
                        ctx.length0 = ctx.cursor0 = 0;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER;
                        ctx.pkg0_command = ctx.pkg0_length = 0;
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_HEADER_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            if (System.Text.Encoding.ASCII.GetString(ctx.pkg0_header) != "EVA MON")
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_RECV;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_CONTROL_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_COMMAND_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_LENGTH_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            if (ctx.pkg0_length > (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_MAX_MSG_LENGTH"))
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else if (ctx.pkg0_length == 0)
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG:
                        ret = AdvRomMonRecvByNum(ref ctx, ctx.pkg0_length);
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ret = AdvRomMonParseMsg(ref ctx);
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE:
                        stat = 1;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        ret = AdvRomMonSendResponse(ref ctx, ret, ref writeByteArray);
                        break;
                    default:
                        stat = 1;
                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same receive state machine as the first overload; the response step writes each
        /// DOWNLOAD_UPDATE body to writeBinary in arrival order.
        /// </summary>
        public int AdvRomMonRecv(ref EVA_ROMMON_CTX2 ctx, ref BinaryWriter writeBinary)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;
            int stat = 0;

            while (stat == 0)
            {
                switch (ctx.status)
                {
                    case (byte)AdvRomMonState.ADVROMMON_STATUS_IDLE:
                        ctx.length0 = ctx.cursor0 = 0;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER;
                        ctx.pkg0_command = ctx.pkg0_length = 0;
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_HEADER:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_HEADER_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            if (System.Text.Encoding.ASCII.GetString(ctx.pkg0_header) != "EVA MON")
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_RECV;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_CONTROL:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_CONTROL_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_COMMAND:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_COMMAND_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_LENGTH:
                        ret = AdvRomMonRecvByNum(ref ctx, (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_LENGTH_LENGTH"));
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            if (ctx.pkg0_length > (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_MAX_MSG_LENGTH"))
                            {
                                ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else if (ctx.pkg0_length == 0)
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                            }
                            else
                            {
                                ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG;
                            }
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_RECV_MSG:
                        ret = AdvRomMonRecvByNum(ref ctx, ctx.pkg0_length);
                        if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                        {
                            ret = AdvRomMonParseMsg(ref ctx);
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        else if (ret != (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT)
                        {
                            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE;
                        }
                        break;
                    case (int)AdvRomMonState.ADVROMMON_STATUS_SEND_RESPONSE:
                        stat = 1;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        ret = AdvRomMonSendResponse(ref ctx, ret, ref writeBinary);
                        break;
                    default:
                        stat = 1;
                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                        ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Checks the message size against the received command: ACTIVE_PARTITION and DOWNLOAD_INIT
        /// bodies must be exactly sizeof(UInt32), 4 bytes, or the result is ERR_IMAGE_SIZE. Other
        /// commands pass unchecked, so their size is bounded only by the maximum enforced in
        /// AdvRomMonRecv.
        /// </summary>
        public int AdvRomMonParseMsg(ref EVA_ROMMON_CTX2 ctx)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;

            switch (ctx.pkg0_command)
            {
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION:
                    if (ctx.pkg0_length != sizeof(UInt32))
                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                    break;

                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT:
                    if (ctx.pkg0_length != sizeof(UInt32))
                        ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Makes sure at least num unread bytes are buffered, then consumes them by moving cursor0
        /// forward. If fewer are buffered, it performs exactly one socket receive and appends the
        /// bytes after those already held. If that still leaves too few, it returns ERR_TIMEOUT and
        /// AdvRomMonRecv calls again. Example: for a 4-byte field with nothing buffered, a 3-byte
        /// receive gives length0 3 and ERR_TIMEOUT. The next call receives 2 more, so length0
        /// becomes 5 and cursor0 moves to 4, leaving the extra byte for the next field.
        /// </summary>
        public int AdvRomMonRecvByNum(ref EVA_ROMMON_CTX2 ctx, int num)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;

            int recvlen;

            // The receive buffer is sized to the room left in ctx.data after offset 0x2a and the
            // bytes already held, so the copy below keeps every index below ctx.sizeLength.
            byte[] data = new byte[ctx.sizeLength - ctx.length0 - 0x2a];

            if ((ctx.length0 - ctx.cursor0) < num)
            {
                // The third timeout is raised to 30000 for this one receive and set back to 5000
                // afterwards, whether or not the receive succeeded.
                m_adamEVA.SetTimeout(5000, 5000, 30000);

                if (m_adamEVA.Receive(data, out recvlen) == true)
                {
                    for (int i = 0; i < recvlen; i++)
                    {
                        // Received bytes are stored in ctx.data at offset 0x2a + length0, directly
                        // after the bytes buffered so far.
                        ctx.data[ctx.length0 + 0x2a + i] = data[i];
                    }

                    // A receive that succeeds but delivers zero bytes is treated like a failed one
                    // and returns -2; AdvRomMonRecv passes that code to the response step instead
                    // of retrying.
                    if (recvlen > 0)
                    {
                        ctx.length0 += recvlen;
                    }
                    else
                    {
                        ret = -2;
                    }

                }
                else
                {
                    ret = -2;
                }

                m_adamEVA.SetTimeout(5000, 5000, 5000);
            }

            // The method consumes num bytes whenever enough are buffered, even if this call's
            // receive failed. A shortfall is reported as ERR_TIMEOUT only when no receive error
            // was recorded, so -2 takes precedence over the timeout.
            if ((ctx.length0 - ctx.cursor0) >= num)
            {
                ctx.cursor0 += num;
            }
            else if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                ret = (int)AdvRomMonErr.ADVROMMON_ERR_TIMEOUT;
            }

            return ret;
        }

        /// <summary>
        /// Answers the packet just received; status is the result of receiving it. When status is
        /// OK, the received command chooses the reply and updates the download state. HELLO_A gets
        /// HELLO_B; ACTIVE_PARTITION, REBOOT and OFFLINE get ACK; download commands maintain the
        /// running checksum and byte count; unknown commands get NACK. Any error other than -1, -2
        /// or -3 gets a NACK, and those three get no reply. A staged reply is sent with
        /// AdvRomMonSend, but a non-OK status is returned in place of the send result.
        /// </summary>
        public int AdvRomMonSendResponse(ref EVA_ROMMON_CTX2 ctx, int status)
        {
            int ret;
            int pack = 0;

            if (status == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                switch (ctx.pkg0_command)
                {
                    //NO RESPONSE NEEDED
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK:
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_A:
                        AdvRomMonCmdSetHelloB(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_OFFLINE:
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT:
                        // DOWNLOAD_INIT starts a new transfer: the running checksum and byte count
                        // restart at zero, and total_len is copied from pkg1_total_len.
                        ctx.checksum0 = 0;
                        ctx.download_sum = 0;
                        ctx.total_len = ctx.pkg1_total_len;
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_UPDATE:
                        // Each body byte is added to checksum0 and the body length to
                        // download_sum; DOWNLOAD_FINAL checks these totals.
                        for (int i = 0; i < ctx.pkg0_length; i++)
                        {
                            ctx.checksum0 += ctx.pkg0_msg[i];
                        }

                        ctx.download_sum += ctx.pkg0_length;

                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL:
                        ctx.pkg0_checksum = ctx.pkg0_checksum;
                        // The byte count must equal ctx.len times 1024: with len 2, the updates
                        // must total 2048 bytes, or the result is NACK and ERR_IMAGE_SIZE. Only
                        // after that passes is checksum0 compared with pkg0_checksum, and a
                        // mismatch gives NACK and ERR_CHECKSUM.
                        if (ctx.download_sum != Convert.ToUInt32(ctx.len) * 1024)
                        {
                            AdvRomMonCmdSetNack(ref ctx);
                            status = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                        }
                        else if (ctx.checksum0 != ctx.pkg0_checksum)
                        {
                            AdvRomMonCmdSetNack(ref ctx);
                            status = (int)AdvRomMonErr.ADVROMMON_ERR_CHECKSUM;
                        }
                        else
                        {
                            AdvRomMonCmdSetAck(ref ctx);
                        }
                        pack = 1;
                        break;
                    default:
                        pack = 1;
                        // Commands without a case here, such as BUSY, are answered with a NACK
                        // even though status is OK.
                        AdvRomMonCmdSetNack(ref ctx);
                        break;
                }
            }
            else if ((status != -1) && (status != -2) && (status != -3))
            {
                // Errors from receiving or parsing are answered with NACK, while -1, -2 and -3 get
                // no reply. -2 is the code AdvRomMonRecvByNum and AdvRomMonSend return when the
                // socket call fails or delivers nothing.
                AdvRomMonCmdSetNack(ref ctx);
                pack = 1;
            }

            if (pack == 1)
            {
                ret = AdvRomMonSend(ref ctx);

                // A failed check keeps its own code: a DOWNLOAD_FINAL checksum mismatch returns
                // ERR_CHECKSUM even when the NACK was sent successfully. The send result is
                // returned only when status is OK.
                if (status != (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                    ret = status;
            }
            else
            {
                // When nothing is staged, nothing is sent and the status passes through unchanged.
                // HELLO_B, ACK and NACK packets therefore return OK, and -1, -2 and -3 return as
                // themselves.
                ret = status;
            }

            return ret;
        }

        /// <summary>
        /// Same reply rules as the plain overload, with three differences. Each DOWNLOAD_UPDATE
        /// body is also copied into a new array appended to writeByteList. DOWNLOAD_FINAL compares
        /// the byte count with total_len and reports either mismatch as ERR_CHECKSUM. An
        /// acknowledged REBOOT returns ERR_DONE.
        /// </summary>
        public int AdvRomMonSendResponse(ref EVA_ROMMON_CTX2 ctx, int status, ref List<byte[]> writeByteList)
        {
            int ret;
            int pack = 0;

            if (status == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                switch (ctx.pkg0_command)
                {
                    //NO RESPONSE NEEDED
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK:
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_A:
                        AdvRomMonCmdSetHelloB(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_OFFLINE:
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT:
                        ctx.checksum0 = 0;
                        ctx.download_sum = 0;
                        // total_len is copied from pkg0_total_len and is the exact byte count that
                        // DOWNLOAD_FINAL will require.
                        ctx.total_len = ctx.pkg0_total_len;
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_UPDATE:
                        // Each chunk gets its own array, so list entries do not share storage with
                        // ctx.pkg0_msg; the list holds the chunks in arrival order, each sized to
                        // its body length.
                        byte[] arr = new byte[ctx.pkg0_length];
                        for (int i = 0; i < ctx.pkg0_length; i++)
                        {
                            ctx.checksum0 += ctx.pkg0_msg[i];
                            arr[i] = ctx.pkg0_msg[i];
                        }

                        writeByteList.Add((byte[])arr);

                        ctx.download_sum += ctx.pkg0_length;

                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL:
                        // Either a byte count different from total_len or a checksum mismatch
                        // gives NACK and ERR_CHECKSUM. For example, with total_len 1000 and
                        // updates of 512 and 400 bytes, download_sum is 912 and the final is
                        // refused.
                        if ((ctx.download_sum != ctx.total_len) || (ctx.checksum0 != ctx.pkg0_checksum))
                        {
                            AdvRomMonCmdSetNack(ref ctx);
                            status = (int)AdvRomMonErr.ADVROMMON_ERR_CHECKSUM;
                        }
                        else
                        {
                            AdvRomMonCmdSetAck(ref ctx);
                        }
                        pack = 1;
                        break;
                    default:
                        pack = 1;
                        AdvRomMonCmdSetNack(ref ctx);
                        break;
                }
            }
            else if ((status != -1) && (status != -2) && (status != -3))
            {
                AdvRomMonCmdSetNack(ref ctx);
                pack = 1;
            }

            if (pack == 1)
            {
                ret = AdvRomMonSend(ref ctx);

                if (status != (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                    ret = status;
            }
            else
            {
                ret = status;
            }

            // An acknowledged REBOOT makes the caller get ERR_DONE instead of OK; a failed send or
            // an error status is returned unchanged.
            if (ctx.pkg0_command == (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT)
            {
                if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                {
                    ret = (int)AdvRomMonErr.ADVROMMON_ERR_DONE;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same reply rules as the list overload, but the download is assembled in one contiguous
        /// array. DOWNLOAD_INIT replaces writeByteArray with a new array of total_len bytes, and
        /// each DOWNLOAD_UPDATE body is bounds-checked and then copied in at offset download_sum.
        /// </summary>
        public int AdvRomMonSendResponse(ref EVA_ROMMON_CTX2 ctx, int status, ref byte[] writeByteArray)
        {
            int ret;
            int pack = 0;

            if (status == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                switch (ctx.pkg0_command)
                {
                    //NO RESPONSE NEEDED
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK:
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_A:
                        AdvRomMonCmdSetHelloB(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_OFFLINE:
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT:
                        ctx.checksum0 = 0;
                        ctx.download_sum = 0;
                        ctx.total_len = ctx.pkg0_total_len;
                        // The caller's array is replaced, so earlier contents are dropped and each
                        // transfer starts on a zero-filled array of exactly total_len bytes.
                        writeByteArray = new byte[ctx.total_len];
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_UPDATE:
                        // A chunk that would run past the end of the array, or that arrives while
                        // the array is null, is refused with NACK and ERR_IMAGE_SIZE and is
                        // neither counted nor copied. The sums are computed as long so they cannot
                        // overflow. Example: with a 1000-byte array, download_sum 900 and a
                        // 200-byte chunk, 1100 exceeds 1000 and the chunk is refused.
                        if (writeByteArray == null || (long)ctx.download_sum + (long)ctx.pkg0_length > writeByteArray.LongLength)
                        {
                            AdvRomMonCmdSetNack(ref ctx);
                            status = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
                            pack = 1;
                            break;
                        }
                        for (int i = 0; i < ctx.pkg0_length; i++)
                        {
                            ctx.checksum0 += ctx.pkg0_msg[i];
                        }
                        // The chunk lands right after the bytes already stored, so chunks are
                        // placed in arrival order; download_sum is advanced only after the copy.
                        Array.Copy(ctx.pkg0_msg, 0, writeByteArray, ctx.download_sum, ctx.pkg0_length);

                        ctx.download_sum += ctx.pkg0_length;

                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL:
                        // Same final check as the list overload; on success writeByteArray holds
                        // exactly total_len bytes, every one of them written by an update.
                        if ((ctx.download_sum != ctx.total_len) || (ctx.checksum0 != ctx.pkg0_checksum))
                        {
                            AdvRomMonCmdSetNack(ref ctx);
                            status = (int)AdvRomMonErr.ADVROMMON_ERR_CHECKSUM;
                        }
                        else
                        {
                            AdvRomMonCmdSetAck(ref ctx);
                        }
                        pack = 1;
                        break;
                    default:
                        pack = 1;
                        AdvRomMonCmdSetNack(ref ctx);
                        break;
                }
            }
            else if ((status != -1) && (status != -2) && (status != -3))
            {
                AdvRomMonCmdSetNack(ref ctx);
                pack = 1;
            }

            if (pack == 1)
            {
                ret = AdvRomMonSend(ref ctx);

                if (status != (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                    ret = status;
            }
            else
            {
                ret = status;
            }

            if (ctx.pkg0_command == (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT)
            {
                if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                {
                    ret = (int)AdvRomMonErr.ADVROMMON_ERR_DONE;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same reply rules as the list overload, but each DOWNLOAD_UPDATE body is written straight
        /// to writeBinay, so bytes reach the writer before DOWNLOAD_FINAL has validated the
        /// transfer.
        /// </summary>
        public int AdvRomMonSendResponse(ref EVA_ROMMON_CTX2 ctx, int status, ref BinaryWriter writeBinay)
        {
            int ret;
            int pack = 0;

            if (status == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                switch (ctx.pkg0_command)
                {
                    //NO RESPONSE NEEDED
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK:
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_A:
                        AdvRomMonCmdSetHelloB(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT:
                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_OFFLINE:
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT:
                        ctx.checksum0 = 0;
                        ctx.download_sum = 0;
                        ctx.total_len = ctx.pkg0_total_len;
                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_UPDATE:
                        for (int i = 0; i < ctx.pkg0_length; i++)
                        {
                            ctx.checksum0 += ctx.pkg0_msg[i];
                        }

                        // Exactly pkg0_length bytes from the start of pkg0_msg are written, in
                        // arrival order; the writer's position and flushing are left to the
                        // caller.
                        writeBinay.Write(ctx.pkg0_msg, 0, (int)ctx.pkg0_length);
                        ctx.download_sum += ctx.pkg0_length;

                        AdvRomMonCmdSetAck(ref ctx);
                        pack = 1;
                        break;

                    case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL:
                        // A failed final check does not undo what was already written to
                        // writeBinay; only the returned ERR_CHECKSUM reports it.
                        if ((ctx.download_sum != ctx.total_len) || (ctx.checksum0 != ctx.pkg0_checksum))
                        {
                            AdvRomMonCmdSetNack(ref ctx);
                            status = (int)AdvRomMonErr.ADVROMMON_ERR_CHECKSUM;
                        }
                        else
                        {
                            AdvRomMonCmdSetAck(ref ctx);
                        }
                        pack = 1;
                        break;
                    default:
                        pack = 1;
                        AdvRomMonCmdSetNack(ref ctx);
                        break;
                }
            }
            else if ((status != -1) && (status != -2) && (status != -3))
            {
                AdvRomMonCmdSetNack(ref ctx);
                pack = 1;
            }

            if (pack == 1)
            {
                ret = AdvRomMonSend(ref ctx);

                if (status != (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                    ret = status;
            }
            else
            {
                ret = status;
            }

            if (ctx.pkg0_command == (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT)
            {
                if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
                {
                    ret = (int)AdvRomMonErr.ADVROMMON_ERR_DONE;
                }
            }

            return ret;
        }

        /// <summary>
        /// Stages a HELLO_A request; the command wrappers below differ only in the command they
        /// pass to AdvRomMonCmdSet.
        /// </summary>
        public int AdvRomMonCmdSetHelloA(ref EVA_ROMMON_CTX2 ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_A);
        }

        public int AdvRomMonCmdSetHelloB(ref EVA_ROMMON_CTX2 ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B);
        }

        public int AdvRomMonCmdSetAck(ref EVA_ROMMON_CTX2 ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK);
        }

        public int AdvRomMonCmdSetNack(ref EVA_ROMMON_CTX2 ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK);
        }

        public int AdvRomMonCmdSetReboot(ref EVA_ROMMON_CTX2 ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT);
        }

        /// <summary>
        /// Stages an ACTIVE_PARTITION request with pkg1_length 4 and offs stored in
        /// pkg1_partition_offs, giving 13 + 4 = 17 bytes to send. Always returns OK.
        /// </summary>
        public int AdvRomMonCmdSetActivePartition(ref EVA_ROMMON_CTX2 ctx, uint offs)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;

            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
            ctx.length1 = 13;
            ctx.cursor1 = 0;
            ctx.pkg1_command = ctx.pkg1_length = 0;
            ctx.pkg1_length = sizeof(UInt32);
            ctx.pkg1_partition_offs = offs;
            ctx.pkg1_partition_offs = (System.UInt32)ctx.pkg1_partition_offs;

            if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                ctx.length1 += ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACTIVE_PARTITION);
            }

            return ret;
        }

        /// <summary>
        /// Stages a DOWNLOAD_INIT request with pkg1_length 4 and len stored in pkg1_total_len,
        /// giving 17 bytes to send. It also restarts checksum1, so it must come before the
        /// DOWNLOAD_UPDATE calls whose bytes the final checksum should cover.
        /// </summary>
        public int AdvRomMonCmdSetDownloadInit(ref EVA_ROMMON_CTX2 ctx, uint offs, uint len)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;

            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
            ctx.length1 = 13;
            ctx.cursor1 = 0;
            ctx.pkg1_command = ctx.pkg1_length = 0;
            ctx.checksum1 = 0;
            ctx.pkg1_length = sizeof(UInt32);
            ctx.pkg1_total_len = len;

            if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                ctx.length1 += ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_INIT);
            }

            return ret;
        }

        /// <summary>
        /// Stages one DOWNLOAD_UPDATE chunk of len bytes taken from data, which must hold at least
        /// len bytes. The chunk's bytes are added to checksum1. That total keeps growing across
        /// chunks until AdvRomMonCmdSetDownloadFinal copies it into pkg1_checksum.
        /// </summary>
        public int AdvRomMonCmdSetDownloadUpdate(ref EVA_ROMMON_CTX2 ctx, byte[] data, ushort len)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;
            byte[] msg = new byte[(int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_MAX_MSG_LENGTH")];

            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
            ctx.length1 = 13;
            ctx.cursor1 = 0;
            ctx.pkg1_command = ctx.pkg1_length = 0;
            ctx.pkg1_length = len;

            // len is unsigned, so this rejects zero or anything above the maximum with
            // ERR_IMAGE_SIZE. In that case nothing is added to checksum1 or packed, although
            // status, length1 and cursor1 have already been reset.
            if ((ctx.pkg1_length <= 0) || (ctx.pkg1_length > (int)Enum.Parse(typeof(AdvRomMonProtocol), "ADVROMMON_PROTOCOL_MAX_MSG_LENGTH")))
            {
                ret = (int)AdvRomMonErr.ADVROMMON_ERR_IMAGE_SIZE;
            }
            else
            {
                for (int i = 0; i < ctx.pkg1_length; i++)
                {
                    ctx.checksum1 += data[i];
                }
                for (int i = 0; i < ctx.pkg1_length; i++)
                {
                    msg[i] = data[i];
                }
                // pkg1_msg is replaced by a new buffer of the maximum length, so bytes after len
                // are zero rather than left over from an earlier chunk.
                ctx.pkg1_msg = msg;
            }

            if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                // Example: a 512-byte chunk gives length1 = 13 + 512 = 525, the number of bytes
                // AdvRomMonSend will transmit.
                ctx.length1 += ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_UPDATE);
            }

            return ret;
        }

        /// <summary>
        /// Stages DOWNLOAD_FINAL; AdvRomMonCmdSet gives it pkg1_length 4 and copies the checksum1
        /// accumulated by the update calls into pkg1_checksum.
        /// </summary>
        public int AdvRomMonCmdSetDownloadFinal(ref EVA_ROMMON_CTX2 ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL);
        }

        public int AdvRomMonCmdSetOffline(ref EVA_ROMMON_CTX2 ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdvRomMonCmd.ADVROMMON_CMD_OFFLINE);
        }

        /// <summary>
        /// Fills the common fields of an outgoing request: the "EVA MON" header as ASCII bytes,
        /// control REQUEST, and the command. It leaves length1 and cursor1 alone, so callers set
        /// those first.
        /// </summary>
        public void AdvRomMonCmdSetPack(ref EVA_ROMMON_CTX2 ctx, UInt16 cmd)
        {
            ctx.pkg1_header = System.Text.Encoding.ASCII.GetBytes("EVA MON");
            ctx.pkg1_control = (int)AdvRomMonControl.ADVROMMON_CONTROL_REQUEST;
            ctx.pkg1_command = cmd;
            ctx.pkg1_length = (System.UInt16)ctx.pkg1_length;
        }

        /// <summary>
        /// Stages a request or reply that needs no caller data. Every call resets status to IDLE,
        /// so the next AdvRomMonRecv starts a fresh packet, and restarts the send counters with
        /// length1 13 and cursor1 0. The command decides the body length: DOWNLOAD_FINAL carries 4
        /// bytes with pkg1_checksum copied from checksum1, and the others carry none.
        /// </summary>
        public int AdvRomMonCmdSet(ref EVA_ROMMON_CTX2 ctx, ushort cmd)
        {
            int ret = (int)AdvRomMonErr.ADVROMMON_ERR_OK;

            ctx.status = (int)AdvRomMonState.ADVROMMON_STATUS_IDLE;
            ctx.length1 = 13;
            ctx.cursor1 = 0;
            ctx.pkg1_command = ctx.pkg1_length = 0;

            switch (cmd)
            {
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_DOWNLOAD_FINAL:
                    ctx.pkg1_length = sizeof(UInt32);
                    ctx.pkg1_checksum = ctx.checksum1;
                    break;
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_A:
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_HELLO_B:
                    ctx.pkg1_length = 0;
                    break;
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_ACK:
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_NACK:
                    ctx.pkg1_length = 0;
                    break;
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_REBOOT:
                    ctx.pkg1_length = 0;
                    break;
                case (ushort)AdvRomMonCmd.ADVROMMON_CMD_OFFLINE:
                    ctx.pkg1_length = 0;
                    break;
                // Any other command, such as ACTIVE_PARTITION or DOWNLOAD_UPDATE, goes through its
                // own helper. Here it returns ERR_PROTOCOL and nothing is packed, although status
                // and the send counters were already reset.
                default:
                    ret = (int)AdvRomMonErr.ADVROMMON_ERR_PROTOCOL;
                    break;
            }

            if (ret == (int)AdvRomMonErr.ADVROMMON_ERR_OK)
            {
                // Example: DOWNLOAD_FINAL gives length1 = 13 + 4 = 17, while an ACK or HELLO_A
                // stays at 13.
                ctx.length1 += ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, cmd);
            }

            return ret;
        }
    }
}
