/*
 * Implements both ends of a framed request/reply exchange over one shared AdamSocket. All state
 * lives in an EVA_ROMMON_CTX whose byte buffer holds one received packet and one outgoing packet
 * at fixed offsets. A caller runs AdvRomMonInit to bind the socket, fills the outgoing packet with
 * one of the AdvRomMonCmdSet builders, then calls AdvRomMonSend. AdvRomMonSend transmits the
 * packet and, for every command but HELLO_B, ACK and NACK, reads the reply through AdvRomMonRecv.
 * AdvRomMonRecv parses the packet in stages via AdvRomMonRecvByNum, then AdvRomMonSendResponse
 * answers it, which may itself call AdvRomMonSend. Results are int codes: 0 for success, negative
 * for failure.
 */
using Advantech.Adam;
using System;
using System.Text;

namespace Advantech.AdamForm

{
    /// <summary>
    /// Every member except the constructor and AdvRomMonCmdSetOffline is static, so every context
    /// handled here shares one socket.
    /// </summary>
    public class momcom
    {
        /// <summary>
        /// Used by every send and receive and set only by AdvRomMonInit, so AdvRomMonInit must run
        /// before AdvRomMonSend or AdvRomMonRecv.
        /// </summary>
        static Advantech.Adam.AdamSocket m_adamEVA;
        public momcom()
        {
        }
        /// <summary>
        /// Zeroes the state machine, counters, checksums and both packets' command and length
        /// fields, then binds the socket for all later calls; it always returns 0.
        /// </summary>
        public static int AdvRomMonInit(ref EVA_ROMMON_CTX ctx, AdamSocket adamSocket)
        {
             
            int l_ok = 0; // success
            #region Initialization
            // Clearing status makes the next AdvRomMonRecv start at its reset state.
            ctx.status = 0;
		    ctx.sk = 0; 
            ctx.length0 = ctx.length1 = 0;
		    ctx.cursor0 = ctx.cursor1 = 0;
            ctx.checksum0 = ctx.checksum1 = 0;
		    ctx.pkg0_command = ctx.pkg1_command = 0; 
		    ctx.pkg0_length = ctx.pkg1_length  = 0;
            #endregion
            m_adamEVA = adamSocket;
            return l_ok;
        }

        /// <summary>
        /// Transmits bytes cursor1 to length1 of the outgoing packet, then, depending on which
        /// command was sent, waits for and checks the reply. Returns 0, -2 if the socket send
        /// fails, or the code from the reply check.
        /// </summary>
        public static int AdvRomMonSend(ref EVA_ROMMON_CTX ctx)
        {
            int l_ok = 0;

            byte[] buffer;

            // The buffer holds exactly the unsent remainder; for a fresh ACK packet cursor1 is 0
            // and length1 is 13, giving a 13-byte buffer.
            buffer = new byte[ctx.length1 - ctx.cursor1];
            while (ctx.cursor1 < ctx.length1)
            {
                // Offset 2103 is where the outgoing packet header starts in the context layout, so
                // cursor1 counts bytes within that packet.
                System.Array.Copy(ctx.data, ctx.cursor1 + 2103, buffer, 0, ctx.length1 - ctx.cursor1);
                if (m_adamEVA.Send(buffer, ctx.length1 - ctx.cursor1))
                {
                    // The whole remainder goes out in one Send, so a success moves cursor1 to
                    // length1 and the loop ends after one pass.
                    ctx.cursor1 = ctx.cursor1 + (ctx.length1 - ctx.cursor1);
                    ctx.cursor1 = ctx.cursor1;
                }
                else
                {
                    // -2 marks a socket failure, and the reply checks below are skipped.
                    l_ok = -2;
                    
                    break;
                }
            }

            if (l_ok == 0)
            {
                // The command just sent, read back from the outgoing packet, decides whether a
                // reply is expected and what counts as a valid one.
                ushort command = ctx.pkg1_command;
                switch (command)
                {
                    // A HELLO_A must be answered by HELLO_B; any other parsed reply gives -6.
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_A:
                        {
                            l_ok = AdvRomMonRecv(ref ctx);
                            if ((l_ok == 0) && (ctx.pkg0_command != (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_B))
                            {
                                l_ok = -6;
                            }
                        }
                        break;
                    // Reply packets expect no answer. This keeps the mutual recursion with
                    // AdvRomMonRecv, whose responses are HELLO_B, ACK or NACK, from looping.
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_B:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_ACK:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_NACK:
                        break;
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_REBOOT:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_PARTITION:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_INIT:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_UPDATE:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_FINAL:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_OFFLINE:
                        {
                            // These commands need an ACK. A NACK to DOWNLOAD_INIT gives -4, a NACK
                            // to any of the others gives -8, and any other reply command gives -6.
                            l_ok = AdvRomMonRecv(ref ctx);
                            if (l_ok == 0)
                            {
                                switch (ctx.pkg0_command)
                                {
                                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_ACK:
                                        break;
                                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_NACK:
                                        {
                                            if (command == (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_INIT)
                                            {
                                                l_ok = -4;
                                            }
                                            else
                                            {
                                                l_ok = -8;
                                            }
                                        }
                                        break;
                                    default:
                                        {
                                            l_ok = -6;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    // Commands not listed still wait for a reply and accept only ACK.
                    default:
                        {
                            l_ok = AdvRomMonRecv(ref ctx);
                            if ((l_ok == 0) && (ctx.pkg0_command != (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_ACK))
                            {
                                l_ok = -6;
                            }
                        }
                        break;
                }
            }

            return l_ok;
        }

        /// <summary>
        /// Resets the same context fields as AdvRomMonInit but leaves the socket bound; always
        /// returns 0.
        /// </summary>
        public static int AdvRomMonFinal(ref EVA_ROMMON_CTX ctx)
        {
            #region Initialization
            int l_ok = 0; // success
            ctx.status = 0;
		    ctx.sk = 0; 
            ctx.length0 = ctx.length1 = 0;
		    ctx.cursor0 = ctx.cursor1 = 0;
            ctx.checksum0 = ctx.checksum1 = 0; 
		    ctx.pkg0_command = ctx.pkg1_command = 0; 
		    ctx.pkg0_length = ctx.pkg1_length  = 0;
            #endregion
            return l_ok;
        }

        /// <summary>
        /// Reads one packet as a state machine on ctx.status: 0 reset, 1 header, 2 control, 4
        /// command, 3 length, 5 payload, 6 respond. A -7 from AdvRomMonRecvByNum leaves the state
        /// unchanged, so the loop tries another receive. Any other error jumps to state 6, which
        /// answers the packet and returns that result.
        /// </summary>
        public static int AdvRomMonRecv(ref EVA_ROMMON_CTX ctx)
        {   
           
            int l_ok = 0;
            int l_finish = 0;

            while (!Convert.ToBoolean(l_finish))
            {
                switch (ctx.status)
                {
                    case 0:
                        // State 0 clears the receive counters, so the new packet is buffered from
                        // offset 42 of the context.
                        ctx.length0 = 0; 
                        ctx.cursor0 = 0; 
                        ctx.status = 1;
                        ctx.pkg0_command = 0;
                        ctx.pkg0_length = 0;
                        break;
                    case 1:
                        // Seven bytes must match the ASCII text "EVA MON"; a mismatch gives -5 and
                        // goes straight to the response step.
                        l_ok = AdvRomMonRecvByNum(ref ctx, 7);
                        if (l_ok == 0)
                        {
                            if (System.Text.Encoding.ASCII.GetString(ctx.pkg0_header) != "EVA MON")
                            {
                                l_ok = -5;
                                ctx.status = 6;
                            }
                            else
                            {
                                ctx.status = 2;
                            }
                        }
                        else if (l_ok != -7)
                        {
                            // Socket errors (-2) end the read at state 6, while -7 skips this
                            // branch and repeats state 1.
                            ctx.status = 6;
                        }
                        break;
                    case 2:
                        // Control is two bytes read after the 7-byte header, covering cursor 7 to
                        // 9.
                        l_ok = AdvRomMonRecvByNum(ref ctx, 2);
                        if (l_ok == 0)
                        {
                            ctx.pkg0_control = (ushort)Convert.ToChar(ctx.pkg0_control);
                            ctx.status = 4;
                        }
                        else if (l_ok != -7)
                        {
                            ctx.status = 6;
                        }
                        break;
                    case 4:
                        // Command covers cursor 9 to 11. The state then goes to 3, not 5, because
                        // state 3 reads the length.
                        l_ok = AdvRomMonRecvByNum(ref ctx, 2);
                        if (l_ok == 0)
                        {
                            ctx.pkg0_command = (ushort)Convert.ToChar(ctx.pkg0_command);
                            ctx.status = 3;
                        }
                        else if (l_ok != -7)
                        {
                            ctx.status = 6;
                        }
                        break;
                    case 3:
                        // Length covers cursor 11 to 13, completing the 13-byte fixed header that
                        // the builders also use as the base of length1.
                        l_ok = AdvRomMonRecvByNum(ref ctx, 2);
                        if (l_ok == 0)
                        {
                            ctx.pkg0_length = (ushort)Convert.ToChar(ctx.pkg0_length);
                            // Payloads over 2048 bytes, the size of the pkg0_msg area, are refused
                            // with -4.
                            if (ctx.pkg0_length > 2048)
                            {
                                l_ok = -4;
                                ctx.status = 6;
                            }
                            else if (ctx.pkg0_length == 0)
                            {
                                // A zero length means no payload, so the packet is answered at
                                // once with status 0, as the ACK, NACK, HELLO and REBOOT packets
                                // built here need.
                                ctx.status = 6;
                            }
                            else
                            {
                                ctx.status = 5;
                            }
                        }
                        else if (l_ok != -7)
                        {
                            ctx.status = 6;
                        }
                        break;
                    case 5:
                        // Reads exactly pkg0_length payload bytes, which land at offset 55 where
                        // the pkg0 payload fields overlay them, then checks their size.
                        l_ok = AdvRomMonRecvByNum(ref ctx, ctx.pkg0_length); 
                        if (l_ok == 0)
                        {
                            l_ok = AdvRomMonParseMsg(ref ctx);
                            // Parse failures still go to state 6 with their -4 code, so the sender
                            // gets a NACK.
                            ctx.status = 6;
                        }
                        else if (l_ok != -7)
                        {
                            ctx.status = 6;
                        }
                        break;
                    case 6:
                        {
                            l_finish = 1;
                            // Status returns to 0 before responding, so the next AdvRomMonRecv
                            // starts a fresh packet; the loop ends after this pass.
                            ctx.status = 0;
                            l_ok = AdvRomMonSendResponse(ref ctx, l_ok);
                        }
                        break;
                    default:
                        {
                            // An unknown state ends the read with -6 and resets to 0 without
                            // responding.
                            l_finish = 1;
                            l_ok = -6;
                            ctx.status = 0;
                        }
                        break;
                }
            }

            return l_ok;
        }

        /// <summary>
        /// Checks payload size for the two commands whose payload holds fixed fields: PARTITION
        /// needs 4 bytes and DOWNLOAD_INIT needs 6 (a 4-byte offset plus a 2-byte length). Other
        /// commands pass unchecked.
        /// </summary>
        public static int AdvRomMonParseMsg(ref EVA_ROMMON_CTX ctx)
        {
            int l_ok = 0;

            switch (ctx.pkg0_command)
            {
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_PARTITION:
                    {
                        if (ctx.pkg0_length != 4)
                        {
                            l_ok = -4;
                        }
                        else
                        {
                            ctx.pkg0_partition_offs = (uint)Convert.ToChar(ctx.pkg0_partition_offs);
                        }
                    }
                    break;
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_INIT:
                    {
                        if (ctx.pkg0_length != 6)
                        {
                            l_ok = -4;
                        }
                        else
                        {
                            ctx.pkg0_offs = (uint)Convert.ToChar(ctx.pkg0_offs);
                            ctx.pkg0_len = (ushort)Convert.ToChar(ctx.pkg0_len);
                        }
                    }
                    break;
                default:
                    break;
            }

            return l_ok;
        }

        /// <summary>
        /// Ensures num unread bytes of the current packet are buffered, doing at most one socket
        /// receive, and on success consumes them by advancing cursor0. Returns 0, -2 on a failed or
        /// empty receive, or -7 if still short so the caller retries.
        /// </summary>
        public static int AdvRomMonRecvByNum(ref EVA_ROMMON_CTX ctx, int num)
        {
            int l_ok = 0;
            int actual_read_bytes = 0;
            // The buffer size is the room left after offset 42 and the bytes already stored; with
            // sizeLength 4164 and nothing received yet, that is 4122 bytes.
            byte[] buffer = new byte[ctx.sizeLength - ctx.length0 - 42];


            // A receive happens only when fewer than num bytes sit between cursor0 and length0.
            // Example: 20 bytes arriving for the 7-byte header leave 13 buffered, enough for
            // control, command and length without another receive.
            if ((ctx.length0 - ctx.cursor0) < num)
            {                
                // The third timeout argument is raised to 30000 only for this wait. It is set back
                // to 5000 afterwards, whether or not the receive succeeded.
                m_adamEVA.SetTimeout(5000, 5000, 30000);
                
                {
                    if (m_adamEVA.Receive(buffer, out actual_read_bytes))
                    {
                        for (int i = 0; i < actual_read_bytes; i++)
                        {
                            // Bytes are appended after those already held, starting at offset 42,
                            // so the packet sits contiguously under the pkg0 fields.
                            ctx.data[ctx.length0 + 42 + i] = buffer[i];
                        }

                        if (actual_read_bytes > 0)
                        {
                            ctx.length0 += actual_read_bytes;
                        }
                        else
                        {
                            // A zero-byte receive is treated like a failed receive.
                            l_ok = -2;
                        }
                    }
                    else
                    {
                        l_ok = -2;
                    }
                }
             
                m_adamEVA.SetTimeout(5000, 5000, 5000);
            }

            if ((ctx.length0 - ctx.cursor0) >= num)
            {
                ctx.cursor0 += num;
            }
            else
            {
                if (l_ok == 0)
                {
                    // -7 is returned only when no socket error occurred; cursor0 stays put, so the
                    // same field is asked for again.
                    l_ok = -7;
                }
            }

            return l_ok;
        }

        /// <summary>
        /// Answers a received packet given the receive status. On success it picks the reply by
        /// received command and updates the download totals; on most errors it replies NACK. Any
        /// reply is packed into the outgoing area and sent with AdvRomMonSend. A nonzero status
        /// overrides the send result.
        /// </summary>
        public static int AdvRomMonSendResponse(ref EVA_ROMMON_CTX ctx, int status)
        {
            int ret;

            int packFlag = 0;
            if (status == 0)
            {
                switch (ctx.pkg0_command)
                {
                    // HELLO_A is answered with HELLO_B, whose send waits for nothing further.
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_A:
                        {
                            AdvRomMonCmdSetHelloB(ref ctx);
                            packFlag = 1;
                        }
                        break;
                    // Reply packets get no answer, so packFlag stays 0 and status 0 is returned.
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_B:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_ACK:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_NACK:
                        break;
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_REBOOT:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_PARTITION:
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_OFFLINE:
                        {
                            AdvRomMonCmdSetAck(ref ctx);
                            packFlag = 1;
                        }
                        break;
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_INIT:
                        {
                            // A DOWNLOAD_INIT starts a new transfer: the running checksum and byte
                            // count restart, and the announced length and offset are kept for the
                            // final check.
                            ctx.checksum0 = 0;
                            ctx.download_sum = 0;
                            ctx.len = ctx.pkg0_len;
                            ctx.offs = ctx.pkg0_offs;
                            AdvRomMonCmdSetAck(ref ctx);
                            packFlag = 1;
                        }
                        break;
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_UPDATE:
                        {
                            // Adds each payload byte into checksum0 and the payload size into
                            // download_sum. These mirror checksum1, which
                            // AdvRomMonCmdSetDownloadUpdate builds on the sending side.
                            for (int i = 0; i < ctx.pkg0_length; i++)
                            {
                                ctx.checksum0 += (uint)ctx.pkg0_msg[i];
                            }

                            ctx.download_sum += ctx.pkg0_length;

                            AdvRomMonCmdSetAck(ref ctx);
                            packFlag = 1;
                        }
                        break;
                    case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_FINAL:
                        {
                            ctx.pkg0_checksum = ctx.pkg0_checksum;
                            // The transfer must total len times 1024 bytes. With len 4,
                            // download_sum must be 4096, for example two updates of 2048 bytes;
                            // otherwise the reply is NACK and the result -4.
                            if (ctx.download_sum != (System.Convert.ToUInt32(ctx.len) * 1024))
                            {
                                AdvRomMonCmdSetNack(ref ctx);
                                status = -4;
                            }
                            else if (ctx.checksum0 != ctx.pkg0_checksum)
                            {
                                // The byte total matched but the sender's checksum in the payload
                                // differs from checksum0, so the reply is NACK and the result -8.
                                AdvRomMonCmdSetNack(ref ctx);
                                status = -8;
                            }
                            else
                            {
                                AdvRomMonCmdSetAck(ref ctx);
                            }
                            packFlag = 1;
                        }
                        break;
                    default:
                        {
                            // Unrecognised commands are NACKed, but the status stays 0, so the
                            // caller sees only the send result.
                            AdvRomMonCmdSetNack(ref ctx);
                            packFlag = 1;
                        }
                        break;
                }
                
            }
            else
            {
                // Statuses -1, -2 and -3 get no reply, and -2 is the socket-failure code used
                // here. Any other error code is answered with a NACK.
                if ((status != -1) && (status != -2) &&
                    (status != -3))
                {
                    AdvRomMonCmdSetNack(ref ctx);
                    packFlag = 1;
                }
            }

            if (Convert.ToBoolean(packFlag))
            {
                ret = AdvRomMonSend(ref ctx);
                // The error code wins over the send result, so a NACK that was sent successfully
                // still reports the failure.
                if (status != 0)
                {
                    ret = status;
                }
            }
            else
            {
                ret = status;
            }

            return ret;
        }


        #region Command
		/// <summary>
		/// Each builder only fills the outgoing packet; AdvRomMonSend must be called afterwards to
		/// transmit it.
		/// </summary>
		public static int AdvRomMonCmdSetHelloA(ref EVA_ROMMON_CTX ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_A);
        }

		public static int AdvRomMonCmdSetHelloB(ref EVA_ROMMON_CTX ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_B);
        }
		
		public static int AdvRomMonCmdSetAck(ref EVA_ROMMON_CTX ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_ACK);
        }
		
		public static int AdvRomMonCmdSetNack(ref EVA_ROMMON_CTX ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_NACK);
        }
		
		public static int AdvRomMonCmdSetReboot(ref EVA_ROMMON_CTX ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_REBOOT);
        }
		
        /// <summary>
        /// Builds a PARTITION packet of 13 header bytes plus a 4-byte offset, 17 bytes in all. The
        /// offset is stored at 2116, which it shares with the other pkg1 payload fields.
        /// </summary>
        public static int AdvRomMonCmdSetActivePartition(ref EVA_ROMMON_CTX ctx, uint offs)
        {
            int l_ok = 0; 

            ctx.status = 0;

            ctx.length1 = 13;
            ctx.cursor1 = 0;

            ctx.pkg1_command = 0;
            ctx.pkg1_length = 0;

            ctx.pkg1_length = 4;
            ctx.pkg1_partition_offs = offs;
			ctx.pkg1_partition_offs = ctx.pkg1_partition_offs;

            if (l_ok == 0)
            {
                ctx.length1 += (int)ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_PARTITION);
            }
            
            return l_ok;
        }
		
		/// <summary>
		/// Builds a 19-byte DOWNLOAD_INIT packet (a 4-byte offset and a 2-byte length) and resets
		/// checksum1, so the checksum of the following updates starts from zero.
		/// </summary>
		public static int AdvRomMonCmdSetDownloadInit(ref EVA_ROMMON_CTX ctx, uint offs, ushort len)
        {
            int l_ok =0;
            ctx.status = 0;

            ctx.length1 = 13;
            ctx.cursor1 = 0;

            ctx.pkg1_command = 0;
            ctx.pkg1_length = 0;
			ctx.checksum1 = 0; 

            ctx.pkg1_length = 6;
            ctx.pkg1_offs = offs;
            ctx.pkg1_offs = ctx.pkg1_offs;
            ctx.pkg1_len = len;
            ctx.pkg1_len = ctx.pkg1_len;

            if (l_ok == 0)
            {
                ctx.length1 += ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_INIT);
            }
            
            return l_ok;
        }
		
		/// <summary>
		/// Builds one DOWNLOAD_UPDATE packet from the first len bytes of data, which must hold at
		/// least that many, and adds them to checksum1. A len outside 1 to 2048 returns -4 and
		/// packs nothing, leaving length1 at 13 and pkg1_command at 0.
		/// </summary>
		public static int AdvRomMonCmdSetDownloadUpdate(ref EVA_ROMMON_CTX ctx, byte[] data, ushort len)
        {
            int l_ok = 0;

            // The payload area is 2048 bytes. Bytes past len stay zero in this buffer, so the
            // whole area is rewritten on each update.
            byte[] buffer = new byte[2048];

            ctx.status = 0;

            ctx.length1 = 13;
            ctx.cursor1 = 0;

            ctx.pkg1_command = 0;
            ctx.pkg1_length = 0;

            int i;
            byte[] msg;
            msg = data;

            ctx.pkg1_length = len;
            if ((ctx.pkg1_length <= 0) || (ctx.pkg1_length > 2048))
            {
                l_ok = -4;
            }
            else
            {
                i = 0;
                while (i < ctx.pkg1_length)
                {
                    // checksum1 keeps running across updates until AdvRomMonCmdSetDownloadInit
                    // clears it, and AdvRomMonCmdSetDownloadFinal sends it.
                    ctx.checksum1 += msg[i];
                    i++;
                }

                i = 0;
                while (i < ctx.pkg1_length)
                {
                    buffer[i] = msg[i];
                    i++;
                }

                ctx.pkg1_msg = buffer;
            }
            

            if (l_ok == 0)
            {
                // Example: len 2048 gives length1 = 13 + 2048 = 2061 bytes to send.
                ctx.length1 += ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_UPDATE);
            }
            
            return l_ok;
        }
		
		public static int AdvRomMonCmdSetDownloadFinal(ref EVA_ROMMON_CTX ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_FINAL);
        }

        /// <summary>
        /// Unlike the other builders this is an instance method, so it needs a momcom object.
        /// </summary>
        public int AdvRomMonCmdSetOffline(ref EVA_ROMMON_CTX ctx)
        {
            return AdvRomMonCmdSet(ref ctx, (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_OFFLINE);
        }

        /// <summary>
        /// Writes the fixed header: the 7 ASCII bytes of EVA MON, control 0 and the command.
        /// Callers set pkg1_length and length1 beforehand, since this method does not compute them.
        /// </summary>
        public static void AdvRomMonCmdSetPack(ref EVA_ROMMON_CTX ctx, ushort cmd)
        {
            ctx.pkg1_header = System.Text.Encoding.ASCII.GetBytes("EVA MON");
            ctx.pkg1_control = 0;
            ctx.pkg1_command = cmd;
            ctx.pkg1_length = ctx.pkg1_length;
        }

        /// <summary>
        /// Shared builder for commands whose payload is empty or only a checksum. Each call
        /// restarts the outgoing packet at cursor 0 with 13 header bytes, and DOWNLOAD_FINAL adds
        /// the 4-byte checksum1 for 17 in all. Commands not listed return -6 and nothing is packed.
        /// </summary>
        public static int AdvRomMonCmdSet(ref EVA_ROMMON_CTX ctx, ushort cmd)
        {
            int l_ok = 0;

            ctx.status = 0;

            // 13 is the header size: 7 header bytes plus 2 each for control, command and length.
            ctx.length1 = 13;
            ctx.cursor1 = 0;

            ctx.pkg1_command = 0;
            ctx.pkg1_length = 0;

            switch (cmd)
            {
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_DOWNLOAD_FINAL:
                    ctx.pkg1_length = 4;
                    ctx.pkg1_checksum = ctx.checksum1;
                    break;
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_A:
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_HELLO_B:
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_ACK:
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_NACK:
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_REBOOT:
                case (ushort)AdamForm.EVA_ROMMON_CMD.EVA_ROMMON_CMD_OFFLINE:
                    break;
                default:
                    l_ok = -6;
                    break;
            }

            if (l_ok == 0)
            {
                ctx.length1 += ctx.pkg1_length;
                AdvRomMonCmdSetPack(ref ctx, cmd);
            }
            
            return l_ok;
        }
        #endregion
    }
    /// <summary>
    /// Byte layout of the context, 4164 bytes in all: counters and checksums at 0 to 41, the
    /// received packet from 42 and the outgoing packet from 2103. Each packet is a 13-byte header
    /// followed by a 2048-byte payload area. Several payload properties overlay the same offsets,
    /// so writing one changes the others.
    /// </summary>
    public class EVA_ROMMON_CTX2 : SelfMarshalledStruct
    {
        public EVA_ROMMON_CTX2()
            : base(4164) { }
        public EVA_ROMMON_CTX2(byte[] data, int offset)
            : base(data, offset) { }
        public EVA_ROMMON_CTX2(
            IntPtr pData, int offset)
            : base(4164)
        {
            // Copies 4164 bytes from the native address pData plus offset into the managed buffer.
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(pData.ToInt32() + offset), data, 0, 4164);
        }
        /// <summary>
        /// The total size, which AdvRomMonRecvByNum uses to bound each receive.
        /// </summary>
        public int sizeLength { get { return (4164); } }
        public int status { get { return GetInt32(0); } set { Set(typeof(int), 0, value); } }
        public int sk { get { return GetInt32(4); } set { Set(typeof(int), 4, value); } }
        public int length0 { get { return GetInt32(8); } set { SetInt32(8, value); } }
        public int length1 { get { return GetInt32(12); } set { SetInt32(12, value); } }
        public int cursor0 { get { return GetInt32(16); } set { SetInt32(16, value); } }
        public int cursor1 { get { return GetInt32(20); } set { SetInt32(20, value); } }
        public UInt32 download_sum { get { return GetUInt32(24); } set { Set(typeof(UInt32), 24, value); } }
        public UInt32 checksum0 { get { return GetUInt32(28); } set { SetUInt32(28, value); } }
        public UInt32 checksum1 { get { return GetUInt32(32); } set { SetUInt32(32, value); } }
        public UInt32 offs { get { return GetUInt32(36); } set { Set(typeof(UInt32), 36, value); } }
        public UInt16 len { get { return GetUInt16(40); } set { Set(typeof(UInt16), 40, value); } }
        /// <summary>
        /// total_len shares offset 36 with offs.
        /// </summary>
        public UInt32 total_len { get { return GetUInt32(36); } set { Set(typeof(UInt32), 36, value); } }
        public byte[] pkg0_header { get { return GetSlice(42, 7); } set { SetSlice(42, 7, value); } }
        public UInt16 pkg0_control { get { return GetUInt16(49); } set { Set(typeof(UInt16), 49, value); } }
        public UInt16 pkg0_command { get { return GetUInt16(51); } set { Set(typeof(UInt16), 51, value); } }
        public UInt16 pkg0_length { get { return GetUInt16(53); } set { Set(typeof(UInt16), 53, value); } }
        public UInt32 pkg0_offs { get { return GetUInt32(55); } set { Set(typeof(UInt32), 55, value); } }
        public UInt16 pkg0_len { get { return GetUInt16(59); } set { Set(typeof(UInt16), 59, value); } }
        /// <summary>
        /// pkg0_checksum, pkg0_partition_offs, pkg0_total_len and pkg0_msg all start at 55, the
        /// start of the received payload, so which one is meaningful depends on pkg0_command.
        /// </summary>
        public UInt32 pkg0_checksum { get { return GetUInt32(55); } set { Set(typeof(UInt32), 55, value); } }
        public UInt32 pkg0_partition_offs { get { return GetUInt32(55); } set { Set(typeof(UInt32), 55, value); } }
        public byte[] pkg0_msg { get { return GetSlice(55, 2048); } set { SetSlice(55, 2048, value); } }
        public UInt32 pkg0_total_len { get { return GetUInt32(55); } set { Set(typeof(UInt32), 55, value); } }
        /// <summary>
        /// The outgoing packet begins here, right after the 2048-byte received payload (55 + 2048 =
        /// 2103).
        /// </summary>
        public byte[] pkg1_header { get { return GetSlice(2103, 7); } set { SetSlice(2103, 7, value); } }
        public UInt16 pkg1_control { get { return GetUInt16(2110); } set { Set(typeof(UInt16), 2110, value); } }
        public UInt16 pkg1_command { get { return GetUInt16(2112); } set { Set(typeof(UInt16), 2112, value); } }
        public UInt16 pkg1_length { get { return GetUInt16(2114); } set { Set(typeof(UInt16), 2114, value); } }
        public UInt32 pkg1_offs { get { return GetUInt32(2116); } set { Set(typeof(UInt32), 2116, value); } }
        public UInt16 pkg1_len { get { return GetUInt16(2120); } set { Set(typeof(UInt16), 2120, value); } }
        /// <summary>
        /// pkg1_checksum, pkg1_offs and pkg1_partition_offs share offset 2116. pkg1_len at 2120
        /// follows pkg1_offs, giving DOWNLOAD_INIT its 6-byte payload.
        /// </summary>
        public UInt32 pkg1_checksum { get { return GetUInt32(2116); } set { Set(typeof(UInt32), 2116, value); } }
        public UInt32 pkg1_partition_offs { get { return GetUInt32(2116); } set { Set(typeof(UInt32), 2116, value); } }
        /// <summary>
        /// The 2048-byte outgoing payload ends exactly at 4164, the end of the buffer.
        /// </summary>
        public byte[] pkg1_msg { get { return GetSlice(2116, 2048); } set { SetSlice(2116, 2048, value); } }
        public UInt32 pkg1_total_len { get { return GetUInt32(2116); } set { Set(typeof(UInt32), 2116, value); } }
    }
}
