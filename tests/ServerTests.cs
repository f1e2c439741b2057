/*
 * Runs the socket server as a separate Mono process for each test and talks to it over TCP as a
 * controller would: plain ASCII requests ended by <EOF>, one per connection, with DataSet XML
 * answers. The constructor copies the program files into the test folder. Start writes the
 * server's ini file and waits until the server answers, and Dispose ends every process whose
 * environment carries this folder. Helpers build upload XML, parse Params answers, read stored
 * snapshots through the library, and wait for the reason file that the reload program writes when
 * the server ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AutomationClassLibrary.BusinessObjects;
using Xunit;

namespace Automation.Tests
{
    /// <summary>
    /// Each test copies the build's output folder into its working folder, stores its plant
    /// there, and starts the real AutomationSocketServer.exe under Mono on a port of its own on
    /// 127.0.0.1.
    /// </summary>
    public class ServerTests : Plant
    {
        /// <summary>
        /// Shared across instances. Each test instance takes the next number atomically, so servers
        /// of tests running at the same time listen on different ports, starting at 8201.
        /// </summary>
        private static int _nextPort = 8200;
        private readonly int _port = Interlocked.Increment(ref _nextPort);
        /// <summary>
        /// Collects the server's standard output. The handler runs on another thread and appends
        /// under a lock on this builder.
        /// </summary>
        private readonly StringBuilder _output = new StringBuilder();
        /// <summary>
        /// Environment variable set on every started process to this test's folder. Child processes
        /// inherit it, so Dispose can also find the processes they start.
        /// </summary>
        private const string Marker = "AUTOMATION_TEST_FOLDER";

        public ServerTests()
        {
            // Walks up from the test binaries to the folder holding Automation.slnx. It then
            // copies every file of that folder's bin directory except .db files.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Automation.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            foreach (string file in Directory.GetFiles(Path.Combine(root, "bin")).Where(f => !f.EndsWith(".db")))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
        }

        /// <summary>
        /// Ends, by id, every process started for this folder: the server, reload.exe and the
        /// server that reload.exe started.
        /// </summary>
        public override void Dispose()
        {
            // Reads the environ file of each numeric /proc entry, where variables end with NUL.
            // The trailing "\0" keeps one folder from matching a longer one it prefixes. Processes
            // that end or cannot be read meanwhile throw, and are skipped.
            foreach (string proc in Directory.GetDirectories("/proc"))
            {
                int id;
                try
                {
                    if (int.TryParse(Path.GetFileName(proc), out id) && File.ReadAllText(Path.Combine(proc, "environ")).Contains(Marker + "=" + Folder + "\0"))
                        Process.GetProcessById(id).Kill();
                }
                catch { }
            }
            // Gives the killed processes a moment to end before the base disposal runs.
            Thread.Sleep(300);
            base.Dispose();
        }

        private void Start(string mode = "Insert", int minutes = 0)
        {
            // The ini holds the address, port, reload minutes and upload mode, one per line; by
            // default minutes is 0 and mode is Insert.
            File.WriteAllText(Path.Combine(Folder, "customization", "socketserver.ini"), "127.0.0.1\n" + _port + "\n" + minutes + "\n" + mode + "\n");
            ProcessStartInfo info = new ProcessStartInfo("mono", "AutomationSocketServer.exe") { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true };
            // MONO_IOMAP=all makes Mono match file paths without regard to case.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables[Marker] = Folder;
            Process server = Process.Start(info);
            // The handler is attached before BeginOutputReadLine starts the asynchronous reads, so
            // early lines reach it too.
            server.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            // Start returns only once a GetParams request succeeds, retrying for up to 30 s while
            // the server is not yet listening.
            Answer("GetParams:C1<EOF>", 30);
        }

        private string Request(string text)
        {
            using (TcpClient client = new TcpClient())
            {
                // Each request opens its own connection. ReadToEnd returns only when the server
                // closes it, and each read waits at most 20 s.
                client.Connect(IPAddress.Loopback, _port);
                client.ReceiveTimeout = 20000;
                NetworkStream stream = client.GetStream();
                byte[] data = Encoding.ASCII.GetBytes(text);
                stream.Write(data, 0, data.Length);
                return new StreamReader(stream, Encoding.ASCII).ReadToEnd();
            }
        }

        /// <summary>
        /// Sends a request that ends the server, which may exit before its answer is sent.
        /// </summary>
        private void Ending(string text)
        {
            // Only IOException is swallowed; a refused connection still throws.
            try { Request(text); } catch (IOException) { }
        }

        /// <summary>Sends the request once the server listens, waiting for it at most seconds.</summary>
        private string Answer(string text, int seconds)
        {
            // Retries only on SocketException, such as a refused connection, every 250 ms until
            // the deadline passes, then rethrows it. Any other exception ends the wait at once.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                try { return Request(text); }
                catch (SocketException) { if (DateTime.Now > end) throw; Thread.Sleep(250); }
            }
        }

        /// <summary>The Command/Value rows of a Params answer.</summary>
        private static List<string> Params(string answer)
        {
            // The <EOF> marker is removed before the XML is read. An answer with no rows yields no
            // table and an empty list.
            Assert.EndsWith("<EOF>", answer);
            DataSet set = new DataSet();
            set.ReadXml(new StringReader(answer.Replace("<EOF>", "")));
            if (set.Tables.Count == 0)
                return new List<string>();
            return set.Tables[0].Rows.Cast<DataRow>().Select(r => r["Command"] + "=" + r["Value"]).ToList();
        }

        /// <summary>
        /// Each row is "controller,pin,ms,value": "C1,A0,100,250" becomes one SensorsSnaps element
        /// with those four fields, and the whole set ends with &lt;EOF&gt;.
        /// </summary>
        private static string Upload(params string[] rows)
        {
            return "<NewDataSet>" + string.Concat(rows.Select(r => r.Split(',')).Select(r =>
                "<SensorsSnaps><Controller>" + r[0] + "</Controller><Pin>" + r[1] + "</Pin><ms>" + r[2] + "</ms><Value>" + r[3] + "</Value></SensorsSnaps>")) + "</NewDataSet><EOF>";
        }

        /// <summary>Waits for the reload history file and returns the reason reload.exe saved.</summary>
        private string ReloadReason(int seconds)
        {
            string folder = Path.Combine(Folder, "ReloadServerHistory");
            // Polls every 250 ms. Once a .txt file appears, it waits 250 ms more before reading it
            // and expects exactly one such file. On timeout it returns the captured server output,
            // so the failing assertion shows it.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(250))
                if (Directory.Exists(folder) && Directory.GetFiles(folder, "*.txt").Length > 0)
                {
                    Thread.Sleep(250);
                    return File.ReadAllText(Directory.GetFiles(folder, "*.txt").Single());
                }
            return "no reload; server said:\n" + _output;
        }

        private static void Decision(string code)
        {
            // Stores an active decision with serial 1, whose code the server runs after an upload.
            ProData decision = new ProData();
            decision.Fields.Description = "decision";
            decision.Fields.CodeC = code;
            decision.Fields.DefStatus = "1";
            decision.Fields.Serial = "1";
            Assert.Equal("", decision.Insert());
        }

        private static void SecondSensor()
        {
            // Adds sensor S2 on pin P3, named A1, beside Build's A0.
            Pin("P3", "A1");
            Sensor("S2", "P3");
        }

        private static List<string> Stored()
        {
            // Lists stored snapshots as "pin=value/alarm", sorted by pin.
            return new SensorsSnap("%").ReadZoom("").Rows.Cast<DataRow>().OrderBy(r => r["Pin"]).Select(r => r["Pin"] + "=" + r["Value"] + "/" + r["Alarm"]).ToList();
        }

        [Fact]
        public void StartPrintsTheBannerAndAnswers()
        {
            Start();
            // The captured output must show the banner and the listening address and port.
            Assert.Contains("Zentrova Automation Server !!", _output.ToString());
            Assert.Contains("IP:127.0.0.1 Port:" + _port, _output.ToString());
        }

        [Fact]
        public void GetParamsAnswersIntervalsAndSensorPins()
        {
            Build();
            SecondSensor();
            Start();
            // GetParams answers C1's four intervals followed by one entry per sensor pin, A0 and
            // A1, each 0.
            Assert.Equal(new[] { "InterValP=60", "InterValD=5", "InterValA=10", "InterValR=2", "A0=0", "A1=0" }, Params(Request("GetParams:C1<EOF>")));
        }

        [Fact]
        public void GetRelaysAnswersTheLatestValuePerPin()
        {
            Build();
            DateTime noon = DateTime.Today.AddHours(12);
            // C1/D0 gets 1 at noon and 0 at +10 s, C1/D1 gets 1 at +5 s, and C2/D0 gets 1.
            // GetRelays:C1 answers only C1's newest value per pin.
            foreach (string[] snap in new[] { new[] { "C1", "D0", "1", "0" }, new[] { "C1", "D0", "0", "10" }, new[] { "C1", "D1", "1", "5" }, new[] { "C2", "D0", "1", "20" } })
            {
                RelaysSnaps relay = new RelaysSnaps();
                relay.Fields.Controller.Id = snap[0];
                relay.Fields.Pin = snap[1];
                relay.Fields.Value = snap[2];
                relay.Fields.RegDateTime = noon.AddSeconds(int.Parse(snap[3]));
                Assert.Equal("", relay.Insert());
            }
            Start();
            Assert.Equal(new[] { "D0=0", "D1=1" }, Params(Request("GetRelays:C1<EOF>")).OrderBy(p => p));
        }

        [Fact]
        public void UploadStoresEveryRowCalibratedWithItsAlarm()
        {
            Build();
            SecondSensor();
            Start();
            // The server answers True<EOF> and stores 250 as 25 without alarm, and 400 as 40 with
            // alarm.
            Assert.Equal("True<EOF>", Request(Upload("C1,A0,100,250", "C1,A1,100,400")));
            Assert.Equal(new[] { "A0=25/0", "A1=40/1" }, Stored());
        }

        [Fact]
        public void UploadInUpdateModeWritesOverTheLatestSnapshot()
        {
            Build();
            // In Update mode, the upload rewrites the snapshot stored a minute earlier instead of
            // adding a row.
            Assert.Equal("", Snap(100, DateTime.Now.AddMinutes(-1)));
            Start("Update");
            Assert.Equal("True<EOF>", Request(Upload("C1,A0,100,400")));
            Assert.Equal(new[] { "A0=40/1" }, Stored());
        }

        [Fact]
        public void UploadRunsTheDecisionsThatSwitchRelays()
        {
            Build();
            // The decision code switches D0 of C1 through Clickable_All. Before any upload, C1 has
            // no relay rows.
            Decision("<CustomClassLibrary().Clickable_All(1,D0,C1,false)/>");
            Start();
            Assert.Equal("", Params(Request("GetRelays:C1<EOF>")).FirstOrDefault() ?? "");
            Assert.Equal("True<EOF>", Request(Upload("C1,A0,100,250")));
            List<string> relays = new List<string>();
            // Polls up to 40 times, 250 ms apart (about 10 s), until the relay row written by the
            // decision appears.
            for (int i = 0; i < 40 && relays.Count == 0; i++, Thread.Sleep(250))
                relays = Params(Request("GetRelays:C1<EOF>"));
            Assert.Equal(new[] { "D0=0" }, relays);
            Assert.Contains("decision", _output.ToString());
        }

        [Fact]
        public void FailingDecisionEndsTheServerAndReloadStartsItAgain()
        {
            Build();
            // The incomplete code "value *" fails when run after the upload and the server ends.
            // The reload program then saves the reason and starts a server that answers again.
            Decision("value *");
            Start();
            Ending(Upload("C1,A0,100,250"));
            Assert.Equal("Error_decision_execution_!_{0}", ReloadReason(30));
            Assert.Contains("InterValP", Answer("GetParams:C1<EOF>", 30));
        }

        [Fact]
        public void ReloadMinutesEndTheServerWithANormalRestart()
        {
            // With reload minutes set to 1, the server announces the reload and ends after about a
            // minute; the 90 s wait allows for that.
            Start(minutes: 1);
            Assert.Contains("Reload min", _output.ToString());
            Assert.Equal("Normal_Restart_!", ReloadReason(90));
            Assert.Contains("InterValP", Answer("GetParams:C1<EOF>", 30));
        }

        [Fact]
        public void ReloadWithNoReasonSavesTheDefaultText()
        {
            // Runs the reload program directly with no arguments. The ini is written first, so the
            // server it starts listens on this test's port.
            ProcessStartInfo info = new ProcessStartInfo("mono", "reload.exe") { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables[Marker] = Folder;
            File.WriteAllText(Path.Combine(Folder, "customization", "socketserver.ini"), "127.0.0.1\n" + _port + "\n0\nInsert\n");
            Process reload = Process.Start(info);
            Assert.Equal("Reload Server with no Args", ReloadReason(10));
            Assert.Contains("Reload Automation Server !", reload.StandardOutput.ReadLine() + reload.StandardOutput.ReadLine());
            Assert.Contains("InterValP", Answer("GetParams:C1<EOF>", 30));
        }

        [Fact]
        public void BadRequestsAreAnsweredWithoutStoring()
        {
            Build();
            Start();
            // An incomplete upload answers False<EOF> and stores nothing. The unknown controller
            // C9 gets zero intervals and no pins.
            Assert.Equal("False<EOF>", Request("<NewDataSet><SensorsSnaps><Controller>C1</Controller><EOF>"));
            Assert.Empty(Stored());
            Assert.Equal(new[] { "InterValP=0", "InterValD=0", "InterValA=0", "InterValR=0" }, Params(Request("GetParams:C9<EOF>")));
        }

        [Fact]
        public void UploadForAPinWithNoSensorEndsTheServer()
        {
            Build();
            Start();
            // A row for pin Z9, which has no sensor, ends the server with a reason naming the
            // controller, pin, ms and value.
            Ending(Upload("C1,Z9,100,250"));
            Assert.Equal("Error_insert_data_controller/pin/ms/value:C1/Z9/100/250", ReloadReason(30));
            Assert.Empty(Stored());
        }
    }
}
