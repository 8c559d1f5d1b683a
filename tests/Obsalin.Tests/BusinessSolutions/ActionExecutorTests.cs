/*
 * Tests ActionExecutor, which runs the action of a business-solution button for one archive entry
 * by calling functions registered on a per-test archive. The constructor logs alice in, checks in
 * a folder under the root and reads it back as the entry. It then builds the executor with three
 * callbacks: a type chooser that records the offered type names and picks the last one, a tree
 * chooser that answers with the configured root, and an error sink that collects "title: message".
 * Each registered function records the argument string it received and replies with fixed JSON, so
 * a test can inspect what the executor sent and decide what it gets back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EloixClient.IndexServer;
using Newtonsoft.Json.Linq;
using Obsalin.NETClient.BusinessSolutions;
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.BusinessSolutions.ActionExecution;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Xunit;

namespace Obsalin.Tests.BusinessSolutions
{
    // Running the action of a business solution button against the index-server stand-in, whose registered functions the test provides.
    public class ActionExecutorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own temp directory for
        /// client profile files. Dispose deletes the directory recursively.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-bsx-" + Guid.NewGuid())).FullName;
        /// <summary>
        /// A fresh archive under a GUID-based URL keeps each test's users, entries and registered
        /// functions apart.
        /// </summary>
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnection conn;
        readonly FWSord entry;
        /// <summary>
        /// The last argument string each registered function received, keyed by function name. A
        /// later call to the same function overwrites the earlier value.
        /// </summary>
        readonly Dictionary<string, string> calls = new Dictionary<string, string>();
        /// <summary>
        /// Filled by the error callback in the form "title: message". Tests expect it to stay empty
        /// when nothing fails.
        /// </summary>
        readonly List<string> errors = new List<string>();
        /// <summary>
        /// Filled through results.Add, which is passed to Execute as the completion callback. It
        /// stays empty when the action stops early.
        /// </summary>
        readonly List<ActionExecutionResult> results = new List<ActionExecutionResult>();
        /// <summary>
        /// Names of the types the executor offered to the type chooser, in the order they were
        /// offered.
        /// </summary>
        readonly List<string> offeredTypes = new List<string>();
        readonly ActionExecutor executor;

        public ActionExecutorTests()
        {
            archive.AddUser("alice", "secret");
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            // Points the client profile directory into the temp directory, so the profile files
            // land where Dispose deletes them.
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "ix");
            conn = factory.Create("alice", "secret");
            // createSord with parent "1" gives a folder template under the archive root. The
            // folder is only stored once Checkin runs.
            var folder = conn.Content.ClassFactory.NewFolder(conn.Ix.createSord("1", null, EditInfoC.mbSord).sord);
            folder.Name = "Customer";
            folder.Checkin();
            // Reads the folder back from the archive, and this stored copy is the entry every
            // action runs on.
            entry = conn.Content.GetSord(folder.Id.ToString());
            // The type chooser records every offered name and returns the last type. The tree
            // chooser ignores its settings and echoes the configured root as an "Archive"
            // selection.
            executor = new ActionExecutor(conn,
                (types, locale) => { offeredTypes.AddRange(types.Select(t => t.Name)); return types.Last(); },
                (selectTree, root, locale) => new TreeSelection("Archive", root),
                (title, message) => errors.Add(title + ": " + message));
        }

        public void Dispose()
        {
            conn.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        void Register(string name, string reply) =>
            archive.RegisterFunction(name, (user, arg) => { calls[name] = arg.stringValue; return new Any { type = 8, stringValue = reply }; });

        /// <summary>
        /// Wraps an action object in a SIMPLE_ACTION definition with the button name "Create
        /// invoice". That name later appears as the events' ActionName and as the error title when
        /// the action sets no errorDlgTitle.
        /// </summary>
        static ActionDefinition Definition(string action) =>
            new ActionDefinition(JToken.Parse(@"{""type"":""SIMPLE_ACTION"",""ribbon"":{""button"":{""name"":""Create invoice""}},""action"":" + action + "}"));

        [Fact]
        public void FailedPreconditionStopsTheAction()
        {
            // A precondition reply with valid false and a msg must end the action before the main
            // function RF_create is called.
            Register("RF_check", @"{""valid"":false,""msg"":""Only for customers""}");
            Register("RF_create", @"{""events"":[]}");

            // The locale's errorDlgTitle, "Invoice", becomes the title of the reported error.
            executor.Execute(Definition(@"{""fct"":""RF_create"",""preconditions"":{""fct"":""RF_check""},""locale"":{""errorDlgTitle"":""Invoice""}}"), entry, results.Add);

            // The precondition function receives a JSON configuration whose objId is the id of the
            // entry.
            Assert.Equal(entry.Id.ToString(), (string)JObject.Parse(calls["RF_check"])["objId"]);
            Assert.False(calls.ContainsKey("RF_create"));
            Assert.Empty(results);
            Assert.Equal(new[] { "Invoice: Only for customers" }, errors);
        }

        [Fact]
        public void PassingPreconditionCallsTheRegisteredFunctionAndTurnsItsReplyIntoEvents()
        {
            // The targetId 4711 redirects the main call to that object, and types lists the
            // choices handed to the type chooser.
            Register("RF_check", @"{""valid"":true,""targetId"":""4711"",""types"":[{""objId"":""1"",""name"":""Offer""},{""objId"":""2"",""name"":""Invoice""}]}");
            // The second event uses the key ID and the value GOTO in capitals and still maps to
            // GoTo. Its objId is an array rather than a number. The last id, "other", has no match
            // and still becomes an event of type Unknown.
            Register("RF_create", @"{""events"":[{""id"":""refresh"",""obj"":{""objId"":4711}},{""ID"":""GOTO"",""obj"":{""objId"":[4711],""checkout"":true}},
                {""id"":""feedback"",""obj"":{""msg"":""Invoice created"",""permanent"":true}},{""id"":""action"",""component"":""AS"",""obj"":{""directRule"":""notify""}},{""id"":""other""}],""data"":{""id"":4711}}");

            executor.Execute(Definition(@"{""fct"":""RF_create"",""preconditions"":{""fct"":""RF_check""},""selectType"":{},""selectTree"":{""root"":""1""}}"), entry, results.Add);

            // The main function's argument carries the precondition's targetId as objId, the
            // chosen type, the precondition reply and the tree selection.
            var configuration = JObject.Parse(calls["RF_create"]);
            Assert.Equal("4711", (string)configuration["objId"]);
            Assert.Equal(new[] { "Offer", "Invoice" }, offeredTypes);
            // The chooser returns the last offered type, so Invoice, not Offer, is sent.
            Assert.Equal("Invoice", (string)configuration["type"]["name"]);
            Assert.True((bool)configuration["preconditions"]["valid"]);
            // The tree objId "1" comes from the root in the selectTree settings, which the tree
            // chooser echoes back.
            Assert.Equal("1", (string)configuration["tree"]["objId"]);

            // A single completion result carries all five events in the order the reply listed
            // them.
            var events = Assert.Single(results).Events;
            Assert.Equal(new List<ActionEventType> { ActionEventType.Refresh, ActionEventType.GoTo, ActionEventType.Feedback, ActionEventType.Action, ActionEventType.Unknown },
                         events.Select(e => e.EventType).ToList());
            Assert.Equal(4711, (int)events[0].Configuration.ObjectId);
            Assert.True(events[1].Configuration.RequiresCheckOut);
            Assert.Equal("Invoice created", events[2].Configuration.Message);
            Assert.Equal(ActionExecutionServerComponent.AS, events[3].ServerComponent);
            // The button name from the definition reaches the events as ActionName.
            Assert.Equal("Create invoice", events[0].ActionName);
            Assert.Empty(errors);
        }

        [Fact]
        public void AutomationServiceGetsTheConfigurationAsJsonAndItsRefusalStopsTheAction()
        {
            // An action of type AS is sent through this one service function. Its reply holds the
            // action's own JSON as an escaped string in content, and here that JSON is a single
            // refresh event.
            Register("RF_sol_common_service_ExecuteAsAction", @"{""responseOk"":true,""content"":""{\""events\"":[{\""id\"":\""refresh\""}]}""}");
            var definition = Definition(@"{""fct"":""archiveMail"",""solution"":""mail"",""type"":""AS""}");

            executor.Execute(definition, entry, results.Add);

            // The service parameter names the solution and the action from the definition, nests
            // the entry configuration under config, and passes the session language in connParams.
            var parameter = JObject.Parse(calls["RF_sol_common_service_ExecuteAsAction"]);
            Assert.Equal("mail", (string)parameter["solution"]);
            Assert.Equal("archiveMail", (string)parameter["action"]);
            Assert.Equal(entry.Id.ToString(), (string)parameter["config"]["objId"]);
            Assert.Equal(conn.Session.LoginResult.clientInfo.language, (string)parameter["connParams"]["language"]);
            Assert.Equal(ActionEventType.Refresh, Assert.Single(Assert.Single(results).Events).EventType);

            // Re-registering changes the reply. With responseOk false, the content text must be
            // reported as an error and no result may be added.
            Register("RF_sol_common_service_ExecuteAsAction", @"{""responseOk"":false,""responseCode"":""500"",""content"":""Rule failed""}");
            executor.Execute(definition, entry, results.Add);
            // There is still exactly one result, from the first run.
            Assert.Single(results);
            // The definition sets no errorDlgTitle, so the button name is used as the error title.
            Assert.Equal(new[] { "Create invoice: Rule failed" }, errors);
        }
    }
}
