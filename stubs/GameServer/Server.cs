// Stand-in of the game's server (a host): answers each request of the game's Network with its response, filled from data files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Protocol;
using tsf4g_tdr_csharp;

namespace GameServer
{
    /// <summary>
    /// Listens on 127.0.0.1. Each message is cut from the stream by the length in its head and unpacked with the
    /// game's own CSMsg; a request (CS_MSG_..._REQ_...) gets its response (..._RES_...) with the same wMsgSeq,
    /// uid and session, its para filled from data/&lt;response name&gt;.txt when that file exists (else all fields
    /// zero: a success). The login answer carries the uid and session that its para names in the head, and turns
    /// on the RC4 encryption of the connection when its dwFlag asks for it, as the game's Network expects.
    /// Several answer folders may be given: a later folder's answer replaces an earlier one's (a scene laid over the
    /// shipped answers). An answer file may name notifications to send after its answer (notify = CS_MSG_NTY_...):
    /// sequence 0, the session's uid, each para filled from its own file as the answers are.
    /// </summary>
    public class Server
    {
        // Network.MsgHeadLen, Network.MaxMsgLen
        const int HeadLen = 20;
        const int MaxMsgLen = 512 * 1024;
        // CSNtyMsgSegmentPara.szData: a notification packed longer than this goes out in segments
        const int SegmentLen = 1024;

        TcpListener mListener;
        string[] mDataDirs;
        // every request unpacked, in the order it came
        List<CSMsg> mRequests = new List<CSMsg>();
        // dwSequenceID of the last segmented notification
        int mSegmentSeq = 0;

        public Server(int port, params string[] dataDirs)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            mDataDirs = dataDirs;
        }

        public int Port
        {
            get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
        }

        // The requests of that id that the server got so far (what the game sent, for a test to look at).
        public List<CSMsg> Requests(CSMSGIDS id)
        {
            lock (mRequests)
            {
                return mRequests.FindAll(delegate(CSMsg msg) { return msg.stHead.wMsgID == (ushort)id; });
            }
        }

        public void Start()
        {
            mListener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            mListener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    Socket client = mListener.AcceptSocket();
                    Thread thread = new Thread(delegate() { Serve(client); });
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Serve(Socket client)
        {
            Console.WriteLine("GameServer: " + client.RemoteEndPoint + " connected");
            // set once a login answer asked for encryption: the rest of this connection is RC4 after the head
            byte[] key = null;
            try
            {
                byte[] data;
                while ((data = ReadMsg(client)) != null)
                {
                    Crypt(data, key);
                    CSMsg req = new CSMsg();
                    TdrReadBuf buf = new TdrReadBuf(ref data, data.Length);
                    TdrError.ErrorType ret = req.unpack(ref buf, 0);
                    if (ret != TdrError.ErrorType.TDR_NO_ERROR)
                    {
                        Console.WriteLine("GameServer: cannot unpack msg " + req.stHead.wMsgID + ": " + ret);
                        continue;
                    }

                    lock (mRequests)
                    {
                        mRequests.Add(req);
                    }
                    List<string> notices = new List<string>();
                    CSMsg res = Answer(req, notices);
                    byte[] answer = res == null ? null : Pack(res);
                    if (answer == null)
                    {
                        continue;
                    }
                    Crypt(answer, key);
                    client.Send(answer);

                    CSResLoginPara login = res.stMsgPara.stResLoginPara;
                    if (login != null && (login.dwFlag & (1u << (int)ENMLoginFlagIdx.ELFI_NEED_ENCRYPT)) != 0)
                    {
                        key = CryptKey(res.stHead.dwUID, res.stHead.dwSessionID);
                    }

                    foreach (string notice in notices)
                    {
                        foreach (byte[] msg in Notice(notice, res.stHead))
                        {
                            Crypt(msg, key);
                            client.Send(msg);
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            Console.WriteLine("GameServer: connection closed");
            client.Close();
        }

        // One whole message, or null when the game closed the connection (or sent a length no head can have).
        static byte[] ReadMsg(Socket client)
        {
            byte[] len = new byte[4];
            if (!ReadFull(client, len, 0, 4))
            {
                return null;
            }
            int size = (len[0] << 24) | (len[1] << 16) | (len[2] << 8) | len[3];
            if (size < HeadLen || size > MaxMsgLen)
            {
                Console.WriteLine("GameServer: bad msg length " + size);
                return null;
            }
            byte[] data = new byte[size];
            Buffer.BlockCopy(len, 0, data, 0, 4);
            return ReadFull(client, data, 4, size - 4) ? data : null;
        }

        static bool ReadFull(Socket client, byte[] data, int offset, int count)
        {
            while (count > 0)
            {
                int n = client.Receive(data, offset, count, SocketFlags.None);
                if (n == 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }

        CSMsg Answer(CSMsg req, List<string> notices)
        {
            string reqName = ((CSMSGIDS)req.stHead.wMsgID).ToString();
            string resName = reqName.Replace("_REQ_", "_RES_");
            CSMSGIDS resID;
            if (resName == reqName || !Enum.TryParse(resName, out resID))
            {
                Console.WriteLine("GameServer: " + reqName + " has no response");
                return null;
            }

            CSMsg res = new CSMsg();
            res.stHead.wMsgID = (ushort)resID;
            res.stHead.wMsgSeq = req.stHead.wMsgSeq;
            res.stHead.dwUID = req.stHead.dwUID;
            res.stHead.dwSessionID = req.stHead.dwSessionID;
            res.stHead.dwClientTime = req.stHead.dwClientTime;
            res.stMsgPara.construct((long)resID);

            string file = DataFile(resName);
            bool filled = file != null;
            if (filled)
            {
                notices.AddRange(Fill(ParaOf(res.stMsgPara), file));
            }

            // the game's Network keeps the uid and session of the login answer's head for every later request
            CSResLoginPara login = res.stMsgPara.stResLoginPara;
            if (login != null)
            {
                res.stHead.dwUID = login.stPlayerID.dwUID;
                res.stHead.dwSessionID = login.dwSessionID;
            }
            Console.WriteLine("GameServer: " + reqName + " #" + req.stHead.wMsgSeq + " -> " + resName + (filled ? " from " + file : " (default)"));
            return res;
        }

        // The last answer folder's file of that name (.txt), or null.
        string DataFile(string name)
        {
            string file = null;
            foreach (string dir in mDataDirs)
            {
                if (File.Exists(Path.Combine(dir, name + ".txt")))
                {
                    file = Path.Combine(dir, name + ".txt");
                }
            }
            return file;
        }

        // The notification that an answer file names: CS_MSG_NTY_X (its para from CS_MSG_NTY_X.txt), or CS_MSG_NTY_X.more
        // (from CS_MSG_NTY_X.more.txt, another of that id); sequence 0 and the uid and session of the answer's head.
        // Packed longer than a segment holds, it goes out cut in CS_MSG_NTY_MSG_SEGMENT notifications, which the game joins.
        List<byte[]> Notice(string name, CSMsgHead head)
        {
            List<byte[]> msgs = new List<byte[]>();
            int dot = name.IndexOf('.');
            CSMSGIDS id;
            if (!Enum.TryParse(dot < 0 ? name : name.Substring(0, dot), out id))
            {
                Console.WriteLine("GameServer: no notification " + name);
                return msgs;
            }
            CSMsg ntf = NewNotice(id, head);
            string file = DataFile(name);
            if (file != null)
            {
                Fill(ParaOf(ntf.stMsgPara), file);
            }
            byte[] data = Pack(ntf);
            if (data == null)
            {
                return msgs;
            }
            if (data.Length <= SegmentLen)
            {
                msgs.Add(data);
                Console.WriteLine("GameServer: -> " + name + (file != null ? " from " + file : " (default)"));
                return msgs;
            }

            int total = (data.Length + SegmentLen - 1) / SegmentLen;
            uint seq = (uint)Interlocked.Increment(ref mSegmentSeq);
            for (int i = 0; i < total; i++)
            {
                CSMsg seg = NewNotice(CSMSGIDS.CS_MSG_NTY_MSG_SEGMENT, head);
                CSNtyMsgSegmentPara para = seg.stMsgPara.stNtyMsgSegmentPara;
                para.dwSequenceID = seq;
                para.bTotalNum = (byte)total;
                para.bCurIdx = (byte)i;
                para.dwDataLen = (uint)Math.Min(SegmentLen, data.Length - i * SegmentLen);
                Buffer.BlockCopy(data, i * SegmentLen, para.szData, 0, (int)para.dwDataLen);
                msgs.Add(Pack(seg));
            }
            Console.WriteLine("GameServer: -> " + name + " in " + total + " segments" + (file != null ? " from " + file : ""));
            return msgs;
        }

        static CSMsg NewNotice(CSMSGIDS id, CSMsgHead head)
        {
            CSMsg ntf = new CSMsg();
            ntf.stHead.wMsgID = (ushort)id;
            ntf.stHead.wMsgSeq = 0;
            ntf.stHead.dwUID = head.dwUID;
            ntf.stHead.dwSessionID = head.dwSessionID;
            ntf.stMsgPara.construct((long)id);
            return ntf;
        }

        // The para that CSMsgPara.construct made for the message id: the one field that is set.
        static object ParaOf(CSMsgPara para)
        {
            foreach (FieldInfo field in typeof(CSMsgPara).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(para);
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        static byte[] Pack(CSMsg msg)
        {
            byte[] buffer = new byte[MaxMsgLen];
            TdrWriteBuf buf = new TdrWriteBuf(ref buffer, buffer.Length);
            TdrError.ErrorType ret = msg.pack(ref buf, 0);
            if (ret != TdrError.ErrorType.TDR_NO_ERROR)
            {
                Console.WriteLine("GameServer: cannot pack " + (CSMSGIDS)msg.stHead.wMsgID + ": " + ret);
                return null;
            }
            byte[] data = new byte[buf.getUsedSize()];
            Buffer.BlockCopy(buffer, 0, data, 0, data.Length);
            return data;
        }

        #region Data files

        // Lines "field.path = value" (# starts a comment): fields by name from the para, arrays by index
        // (astItemInfo[0].dwItemID), a byte[] field without an index takes the text as a UTF-8 C string. Lines
        // "notify = <notification>" are not fields: the notifications to send after this answer, returned in order.
        static List<string> Fill(object para, string file)
        {
            List<string> notices = new List<string>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                int eq = text.IndexOf('=');
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                try
                {
                    if (eq < 0)
                    {
                        throw new FormatException("no '='");
                    }
                    if (text.Substring(0, eq).Trim() == "notify")
                    {
                        notices.Add(text.Substring(eq + 1).Trim());
                        continue;
                    }
                    Set(para, text.Substring(0, eq).Trim(), text.Substring(eq + 1).Trim());
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: " + file + ":" + (i + 1) + ": " + e.Message);
                }
            }
            return notices;
        }

        static void Set(object target, string path, string value)
        {
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                string name = parts[i];
                int index = -1;
                int open = name.IndexOf('[');
                if (open >= 0)
                {
                    index = int.Parse(name.Substring(open + 1, name.Length - open - 2));
                    name = name.Substring(0, open);
                }
                FieldInfo field = target.GetType().GetField(name);
                if (field == null)
                {
                    throw new MissingFieldException(target.GetType().Name + " has no field " + name);
                }
                bool last = i == parts.Length - 1;

                if (index >= 0)
                {
                    Array array = (Array)field.GetValue(target);
                    Type element = array.GetType().GetElementType();
                    if (last)
                    {
                        array.SetValue(Parse(value, element), index);
                        return;
                    }
                    object item = array.GetValue(index);
                    if (item == null)
                    {
                        item = Activator.CreateInstance(element);
                        array.SetValue(item, index);
                    }
                    target = item;
                }
                else if (last)
                {
                    if (field.FieldType == typeof(byte[]))
                    {
                        byte[] chars = (byte[])field.GetValue(target);
                        byte[] utf8 = Encoding.UTF8.GetBytes(value);
                        if (utf8.Length >= chars.Length)
                        {
                            throw new ArgumentException(name + " holds at most " + (chars.Length - 1) + " bytes");
                        }
                        Array.Clear(chars, 0, chars.Length);
                        Buffer.BlockCopy(utf8, 0, chars, 0, utf8.Length);
                    }
                    else
                    {
                        field.SetValue(target, Parse(value, field.FieldType));
                    }
                }
                else
                {
                    // a union member is made only by its construct(selector): make it here
                    object inner = field.GetValue(target);
                    if (inner == null)
                    {
                        inner = Activator.CreateInstance(field.FieldType);
                        field.SetValue(target, inner);
                    }
                    target = inner;
                }
            }
        }

        static object Parse(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Crypt

        // the key that Network.RefreshCryptKey makes: uid and session, big-endian
        static byte[] CryptKey(uint uid, uint sessionID)
        {
            return new byte[] { (byte)(uid >> 24), (byte)(uid >> 16), (byte)(uid >> 8), (byte)uid,
                (byte)(sessionID >> 24), (byte)(sessionID >> 16), (byte)(sessionID >> 8), (byte)sessionID };
        }

        // RC4 over what follows the head, a fresh stream for each message (as Network.Crypt)
        static void Crypt(byte[] data, byte[] key)
        {
            if (key == null)
            {
                return;
            }
            byte[] s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + s[i] + key[i % key.Length]) & 0xff;
                byte t = s[i]; s[i] = s[j]; s[j] = t;
            }
            for (int k = HeadLen, i = 0, j = 0; k < data.Length; k++)
            {
                i = (i + 1) & 0xff;
                j = (j + s[i]) & 0xff;
                byte t = s[i]; s[i] = s[j]; s[j] = t;
                data[k] ^= s[(s[i] + s[j]) & 0xff];
            }
        }

        #endregion
    }
}
