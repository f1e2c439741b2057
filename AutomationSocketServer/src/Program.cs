/*
 * Runs a TCP socket server that stores sensor readings sent as XML, answers parameter and
 * relay-state queries, and runs the stored decision scripts after each accepted write. Main reads
 * the ini settings, arms the optional reload timer, loads the decisions and then blocks in
 * StartListening. Each connection gets one message terminated by "<EOF>" and one reply, after
 * which the socket is closed. Closing the listener, whether from the timer or after a failed write
 * or decision, ends the accept loop; Main then starts reload.exe with EndDescription as its
 * argument. The static fields are shared by the accept loop, the socket callbacks and the timer
 * thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Data;
using AutomationClassLibrary.BusinessObjects;
using System.Timers;
using alphaFrameWork;
using System.Diagnostics;

namespace AutomationSocketServer
{
    class Program
    {
        /// <summary>
        /// Per-connection receive state passed through BeginReceive; each read of up to BufferSize
        /// bytes is appended to sb until the "&lt;EOF&gt;" marker appears.
        /// </summary>
        public class StateObject
        {
            // Client  socket.  
            public Socket workSocket = null;
            // Size of receive buffer.  
            public const int BufferSize = 1024;
            // Receive buffer.  
            public byte[] buffer = new byte[BufferSize];
            // Received data string.  
            public StringBuilder sb = new StringBuilder();
        }
        /// <summary>
        /// All members are static, so every connection and the timer share one configuration, one
        /// listener and one EndDescription.
        /// </summary>
        public class socketServerClass
        {
            /// <summary>
            /// Argument handed to reload.exe when the server stops; the write and decision failure
            /// paths overwrite it with a reason before closing the listener.
            /// </summary>
            static string EndDescription = "Normal_Restart_!";
            /// <summary>
            /// After loadIpPort this becomes the reload deadline, start time plus reloadmin
            /// minutes, which Waiting counts down to.
            /// </summary>
            static DateTime Startdt = DateTime.Now;
            static System.Timers.Timer timerEnd;
            static string Path = @"customization\socketserver.ini";
            /// <summary>
            /// Filled together with descriptions, and ExecDecision reads both lists by the same
            /// index.
            /// </summary>
            static List<string> decisions = new List<string>();
            static List<string> descriptions = new List<string>();
            static int Port = 8170;
            /// <summary>
            /// Empty or unmatched text leaves StartListening on the last address the host name
            /// resolves to.
            /// </summary>
            static string ip = "";
            /// <summary>
            /// Zero keeps the reload timer off; a positive value is the number of minutes before
            /// the server closes itself.
            /// </summary>
            static int reloadmin = 0;
            /// <summary>
            /// "Insert" makes WriteData insert each reading; any other value updates the newest
            /// existing row instead.
            /// </summary>
            static string Command = "Insert";
            static Socket listener;
            /// <summary>
            /// Lets the accept loop wait until AcceptCallback has taken the pending connection
            /// before starting the next accept.
            /// </summary>
            static ManualResetEvent allDone = new ManualResetEvent(false);



            /// <summary>
            /// The order matters: loadIpPort sets reloadmin and Startdt before initializeEnd reads
            /// them, and StartListening only returns once the listener is closed or fails.
            /// </summary>
            public static void Main()
            {
                loadIpPort();
                initializeEnd();
                initializeDecision();
                StartListening();
                // Runs only after the accept loop has ended, so the reload program receives the
                // final EndDescription, such as "Normal_Restart_!" after a timer stop.
                Process proc = new Process();
                proc.StartInfo.FileName = "reload.exe";
                proc.StartInfo.Arguments = EndDescription;
                proc.Start();
            }
            /// <summary>
            /// Redraws the console header; it is called before each reading, reply and decision
            /// run, so only the latest activity stays on screen.
            /// </summary>
            private static void Waiting()
            {
                Console.Clear();
                Console.WriteLine("Zentrova Automation Server !!");
                String ipportminutes = "IP:" + ip + " Port:" + Port;
                // Shows minutes and seconds between Startdt and now; with a 30-minute reload and
                // 12 minutes 20 seconds elapsed, the difference is 17 minutes 40 seconds.
                if (reloadmin > 0)
                    ipportminutes = ipportminutes + " Reload min : " + ((int)Startdt.Subtract(DateTime.Now).TotalMinutes).ToString() + ":" + (Startdt.Subtract(DateTime.Now).Seconds % 60).ToString() + "/" + reloadmin.ToString();
                Console.WriteLine(ipportminutes);
                Console.WriteLine("\nwww.zentrova.example\\automation");
                Console.WriteLine("\nWaiting ...");
            }
            /// <summary>
            /// Arms a one-shot-style stop after reloadmin minutes; if the timer cannot be created,
            /// timerEnd stays null and the server runs until another stop.
            /// </summary>
            private static void initializeEnd()
            {
                if (reloadmin>0)
                {
                    try
                    {
                        // The interval is in milliseconds, so reloadmin 30 gives 1,800,000.
                        timerEnd = new System.Timers.Timer(reloadmin * 60000);
                        // Hook up the Elapsed event for the timer. 
                        timerEnd.Elapsed += TimerEnd_Elapsed;
                        timerEnd.Start();
                    }
                    catch
                    {
                        timerEnd = null;
                    }
                }
                else
                {
                    timerEnd = null;
                }
            }
            /// <summary>
            /// Raised on a thread-pool thread, so EndProgram runs in parallel with any socket
            /// callback in progress.
            /// </summary>
            private static void TimerEnd_Elapsed(Object sender, ElapsedEventArgs e)
            {
                EndProgram();
            }
            /// <summary>
            /// Closing the listener makes the pending accept fail and the next BeginAccept throw,
            /// which drops StartListening into its catch and back to Main.
            /// </summary>
            private static void EndProgram()
            {
                // The null check covers the case where no reload timer was created.
                timerEnd?.Stop();
                listener.Close();
            }
            /// <summary>
            /// Any failure while reading leaves both lists empty, so ExecDecision then runs
            /// nothing.
            /// </summary>
            private static void initializeDecision()
            {
                try
                {
                    ProData _read = new ProData();
                    decisions = _read.ReadZoomExec();
                    descriptions = _read.ReadZoomDescription();
                }
                catch
                {
                }
            }
            /// <summary>
            /// Runs every stored decision in order through Code.RunFunction, printing each
            /// description and result.
            /// </summary>
            private static void ExecDecision()
            {
                string results = "";
                Code code = new Code();
                Waiting();
                for (int i = 0; i < decisions.Count; i++)
                {
                    results = code.RunFunction(decisions[i]);
                    Console.WriteLine(descriptions[i]);
                    Console.WriteLine(results);
                    try
                    {
                        // A result starting with "Error" or "Can't" stops the server with the
                        // decision's index in EndDescription, but the loop still runs the
                        // remaining decisions; results shorter than five characters throw in
                        // Substring and are ignored.
                        if(results.Substring(0,5).Equals("Error") || results.Substring(0, 5).Equals("Can't"))
                        {
                            EndDescription = "Error_decision_execution_!_{" + i.ToString() + "}";
                            EndProgram();
                        }
                    }
                    catch
                    {

                    }
                }
            }
            /// <summary>
            /// Reads up to four lines of the ini file: IP, port, reload minutes and write command;
            /// a missing file or a bad line keeps the defaults for that line and all after it.
            /// </summary>
            private static void loadIpPort()
            {
                try
                {
                    String[] content = File.ReadAllLines(Path);
                    ip = content[0];
                    Port = Convert.ToInt32(content[1]);
                    // Parsed as a 16-bit integer, so a value above 32767 throws and leaves Command
                    // at its default.
                    reloadmin = Convert.ToInt16(content[2]);
                    Startdt = Startdt.AddMinutes(reloadmin);
                    Command = content[3];
                }
                catch
                {
                }
            }

            public static void StartListening()
            {
                try
                {
                    // Establish the local endpoint for the socket.  
                    IPHostEntry ipHostInfo = Dns.Resolve(Dns.GetHostName());
                    // Defaults to the last resolved address, then the loop replaces it with one
                    // whose text equals the configured IP.
                    IPAddress ipAddress = ipHostInfo.AddressList[ipHostInfo.AddressList.Length-1];
                   
                    for (int i = 0; i < ipHostInfo.AddressList.Length; i++)
                        if(ipHostInfo.AddressList[i].ToString().Equals(ip))
                            ipAddress = ipHostInfo.AddressList[i];
                   
                    IPEndPoint localEndPoint = new IPEndPoint(ipAddress, Port);

                    // Create a TCP/IP socket.  
                    listener = new Socket(AddressFamily.InterNetwork,
                        SocketType.Stream, ProtocolType.Tcp);

                    // Bind the socket to the local endpoint and listen for incoming connections.  
                    Waiting();
                    listener.Bind(localEndPoint);
                    // Up to 100 connections can queue while the loop waits on allDone.
                    listener.Listen(100);

                    // Only one BeginAccept is outstanding at a time; the loop only leaves through
                    // the exception raised once the listener is closed.
                    while (true)
                    {
                        // Set the event to nonsignaled state.  
                        allDone.Reset();

                        // Start an asynchronous socket to listen for connections.  
                        listener.BeginAccept(
                            new AsyncCallback(AcceptCallback),
                            listener);

                        // Wait until a connection is made before continuing.  
                        allDone.WaitOne();
                    }

                }
                catch (Exception e)
                {
                    // Reached when binding fails or after EndProgram closes the listener;
                    // returning here lets Main start reload.exe.
                    Console.WriteLine("\n");
                    Console.WriteLine(e.Message);
                }
            }
            public static void AcceptCallback(IAsyncResult ar)
            {
                // allDone is set before EndAccept, so the accept loop continues even when
                // EndAccept throws on a closed listener.
                try
                {
                    // Signal the main thread to continue.  
                    allDone.Set();
                    // Get the socket that handles the client request.  
                    Socket listener = (Socket)ar.AsyncState;
                    Socket handler = listener.EndAccept(ar);
                    // Create the state object.  
                    StateObject state = new StateObject();
                    state.workSocket = handler;
                    // Reading starts at offset 0 with the full buffer; ReadCallback decides
                    // whether more reads follow.
                    handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(ReadCallback), state);
                }
                catch (Exception e)
                {
                    Console.WriteLine("\n");
                    Console.WriteLine(e.Message);
                }

            }
            /// <summary>
            /// Completes one receive; once "&lt;EOF&gt;" is present it dispatches on the first ten
            /// characters and sends exactly one reply.
            /// </summary>
            public static void ReadCallback(IAsyncResult ar)
            {
                try
                {
                    String contentH = String.Empty;

                    // Retrieve the state object and the handler socket  
                    // from the asynchronous state object.  
                    StateObject state = (StateObject)ar.AsyncState;
                    Socket handler = state.workSocket;

                    // Read data from the client socket.   
                    int bytesRead = handler.EndReceive(ar);

                    // Zero bytes means the client closed the connection before sending "<EOF>", so
                    // the socket is closed without a reply.
                    if (bytesRead > 0)
                    {
                        // There  might be more data, so store the data received so far.  
                        state.sb.Append(Encoding.ASCII.GetString(
                            state.buffer, 0, bytesRead));
                        // The whole accumulated text is checked each time, so a marker split
                        // across two reads is still found.
                        contentH = state.sb.ToString();
                        // Check for end-of-file tag. If it is not there, read   
                        // more data.  
                        if (contentH.IndexOf("<EOF>") > -1)
                        {
                            // contentH it is empty or have  
                            // the end-of-file data so that we finish to read it. Display it on the console.  


                            String id="";
                            try
                            {
                                // Both query prefixes are ten characters long, so the id is the
                                // text between them and the marker; "GetParams:C1<EOF>" gives
                                // "C1". A marker before position 10 makes the length negative and
                                // the id empty.
                                id = contentH.Substring(10, contentH.IndexOf("<EOF>") - 10);
                            }
                            catch
                            {
                                id = "";
                            }
                            // Newlines are removed so the XML and the prefix checks see one
                            // continuous line.
                            contentH = contentH.Replace("<EOF>", "").Replace(Environment.NewLine, "");
                            Waiting();
                            Console.WriteLine("\n" +contentH);
                            // Text shorter than ten characters throws here, and the catch below
                            // closes the socket without a reply.
                            if (contentH.Substring(0, 10).Equals("GetParams:"))
                                Send(handler, ReadParams(id));
                            else if (contentH.Substring(0, 10).Equals("GetRelays:"))
                                Send(handler, ReadMaxRelaysSnaps(id).Replace(Environment.NewLine,""));
                            else
                            {
                                // Anything not starting with a query prefix is treated as a batch
                                // of sensor readings in XML.
                                if (WriteData(contentH))
                                {
                                    // The reply is queued before the decisions run, so the client
                                    // is not held until they finish; the decisions run only after
                                    // a successful write.
                                    Send(handler, "True" + "<EOF>");
                                    ExecDecision();
                                }
                                else
                                    Send(handler, "False" + "<EOF>");
                            }
                        }
                        else
                        {
                            // No marker yet, so the same state object is reused to receive the
                            // next chunk.
                            handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(ReadCallback), state);
                        }
                    }
                    else
                        handler.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine("\n");
                    Console.WriteLine(e.Message);
                    ((StateObject)ar.AsyncState).workSocket.Close();
                }
            }

            /// <summary>
            /// Starts an asynchronous ASCII send; characters outside ASCII are encoded as '?'.
            /// </summary>
            private static void Send(Socket handler, String data)
            {
                try
                {
                     // Convert the string data to byte data using ASCII encoding.  
                    byte[] byteData = Encoding.ASCII.GetBytes(data);

                    // Begin sending the data to the remote device.  
                    handler.BeginSend(byteData, 0, byteData.Length, 0,new AsyncCallback(SendCallback), handler);
                    // The console update runs while the send may still be in progress.
                    Waiting();
                    Console.WriteLine("\n" +data);

                }
                catch (Exception e)
                {
                    Console.WriteLine("\n");
                    Console.WriteLine(e.Message);
                }

            }

            /// <summary>
            /// Finishes the send and closes the connection, so each client gets one reply per
            /// connection.
            /// </summary>
            private static void SendCallback(IAsyncResult ar)
            {
                try
                {
                    // Retrieve the socket from the state object.  
                    Socket handler = (Socket)ar.AsyncState;
                    // Complete sending the data to the remote device.  
                    handler.EndSend(ar);

                    handler.Shutdown(SocketShutdown.Both);
                    handler.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine("\n");
                    Console.WriteLine(e.Message);
                }
            }
            /// <summary>
            /// Returns false when the XML cannot be read, a row value cannot be converted or a
            /// database call reports an error; rows written before a failure stay written.
            /// </summary>
            private static bool WriteData(String content)
            {
                DataTable table;
                bool written = true;
                try
                {
                    System.IO.StringReader rdr = new System.IO.StringReader(content);
                    DataSet dataSet = new DataSet();
                    // The table is added before ReadXml so the readings land in its typed columns;
                    // incoming row elements must be named SensorsSnaps with Controller, Pin, ms
                    // and Value children.
                    dataSet.Tables.Add(new schema().GetSchemaSensorsSnaps());
                    // IgnoreSchema drops any inline schema and any elements that do not match the
                    // prepared table.
                    dataSet.ReadXml(rdr, XmlReadMode.IgnoreSchema);
                    table = dataSet.Tables[0];
                }
                catch
                {
                    return false;
                }
                try
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        SensorsSnap _write = new SensorsSnap();
                        _write.Fields.Controller.Id = table.Rows[i]["Controller"].ToString();
                        _write.Fields.Pin = table.Rows[i]["Pin"].ToString();
                        _write.Fields.IOTms = Convert.ToDouble(table.Rows[i]["ms"].ToString());
                        _write.Fields.IOTValue = Convert.ToDouble(table.Rows[i]["Value"].ToString());
                        if (Command == "Insert")
                        {
                            // A non-empty string from Insert or Update is treated as an error
                            // message; the server is then stopped but the remaining rows are still
                            // processed.
                            if (_write.Insert().Length > 0)
                            {
                                EndDescription = "Error_insert_data" + "_controller/pin/ms/value:"+_write.Fields.Controller.Id+"/"+ _write.Fields.Pin + "/" + _write.Fields.IOTms.ToString()+"/"+ _write.Fields.IOTValue.ToString();
                                EndProgram();
                                written = false;
                            }
                        }
                        else
                        {
                             // In update mode the row to change is the one whose id ReadMaxId
                             // returns for this controller and pin.
                             _write.Fields.Id = _write.ReadMaxId(_write.Fields.Controller.Id, _write.Fields.Pin, _write.Fields.RegDateTime);
                            if(_write.Update().Length>0)
                            {
                                EndDescription = "Error_Update_data" + "_controller/pin/ms/value:" + _write.Fields.Controller.Id + "/" + _write.Fields.Pin + "/" + _write.Fields.IOTms.ToString() + "/" + _write.Fields.IOTValue.ToString();
                                EndProgram();
                                written = false;
                            }
                        }
                    }
                }
                catch
                {
                    return false;
                }
                return written;
            }
            /// <summary>
            /// Builds the Params table for a controller: four interval rows from the Controllers
            /// record, then one row per sensor named by its pin description with value 0.
            /// </summary>
            private static String ReadParams(String id)
            {
                schema schema = new schema();
                DataTable table = schema.GetSchemaParams();
                DataRow newRow;
                Controllers controllers = new Controllers();
                controllers.Read(id);
                newRow = table.NewRow();
                newRow["Command"] = "InterValP";
                newRow["Value"] = controllers.Fields.InterValP;
                table.Rows.Add(newRow);
                newRow = table.NewRow();
                newRow["Command"] = "InterValD";
                newRow["Value"] = controllers.Fields.InterValD;
                table.Rows.Add(newRow);
                newRow = table.NewRow();
                newRow["Command"] = "InterValA";
                newRow["Value"] = controllers.Fields.InterValA;
                table.Rows.Add(newRow);
                newRow = table.NewRow();
                newRow["Command"] = "InterValR";
                newRow["Value"] = controllers.Fields.InterValR;
                table.Rows.Add(newRow);


                // The id "^" and the controller id are set on the model before ReadZoom, which
                // selects the sensors listed here.
                Sensors _read = new Sensors("");
                _read.Fields.Id = "^";
                _read.Fields.Controller.Id =id;
                DataTable data = _read.ReadZoom("");
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    newRow = table.NewRow();
                    newRow["Command"] = data.Rows[i]["PinDescription"].ToString();
                    newRow["Value"] = 0;
                    table.Rows.Add(newRow);
                }
                StringWriter sw = new StringWriter();
                table.WriteXml(sw);
                // Newlines are stripped and "<EOF>" appended so the client can read the reply with
                // the same terminator it sends.
                return sw.ToString().Replace(Environment.NewLine,"")+"<EOF>";
            }

            /// <summary>
            /// Lists each pin of a controller with the value ReadZoomMaxFromController returns, in
            /// the same Params layout as ReadParams.
            /// </summary>
            private static string ReadMaxRelaysSnaps(string id)
            {
                schema schema = new schema();
                DataTable table = schema.GetSchemaParams();
                DataRow newRow;
                RelaysSnaps _read = new RelaysSnaps();
                DataTable data= _read.ReadZoomMaxFromController(id);
               
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    newRow = table.NewRow();
                    newRow["Command"] = data.Rows[i]["Pin"].ToString();
                    // The value is converted to a 16-bit integer before it goes into the double
                    // Value column, so any fraction is lost.
                    newRow["Value"] = Convert.ToInt16(data.Rows[i]["Value"]);
                    table.Rows.Add(newRow);
                }
                StringWriter sw = new StringWriter();
                table.WriteXml(sw);
                return sw.ToString().Replace(Environment.NewLine, "") +"<EOF>";
            }
        }
    }

    /// <summary>
    /// Supplies the fixed DataTable layouts used for XML in both directions; the table names become
    /// the row element names.
    /// </summary>
    class schema
    {
        /// <summary>
        /// Command holds text and Value a double; both ReadParams and ReadMaxRelaysSnaps fill this
        /// layout.
        /// </summary>
        public DataTable GetSchemaParams()
        {
            // Create new DataTable.
            DataTable table = new DataTable("Params");
            // Declare DataColumn and DataRow variables.
            DataColumn column;// Create new DataColumn, set DataType, ColumnName and add to DataTable.
            
            column = new DataColumn();
            column.DataType = Type.GetType("System.String");
            column.ColumnName = "Command";
            table.Columns.Add(column);
            column = new DataColumn();
            column.DataType = Type.GetType("System.Double");
            column.ColumnName = "Value";

            table.Columns.Add(column);
            return table;
        }
        /// <summary>
        /// Column names and types must match the child elements of each incoming reading for
        /// ReadXml to fill them.
        /// </summary>
        public DataTable GetSchemaSensorsSnaps()
        {
            // Create new DataTable.
            DataTable table = new DataTable("SensorsSnaps");
            // Declare DataColumn and DataRow variables.
            DataColumn column;
            column = new DataColumn();


            // Create new DataColumn, set DataType, ColumnName and add to DataTable.

            column.DataType = Type.GetType("System.String");
            column.ColumnName = "Controller";
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = Type.GetType("System.String");
            column.ColumnName = "Pin";
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = Type.GetType("System.Double");
            column.ColumnName = "ms";
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = Type.GetType("System.Double");
            column.ColumnName = "Value";

            table.Columns.Add(column);
            return table;
        }
    }
}
