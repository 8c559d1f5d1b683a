// Stand-in for the index server's reminders, workflows and the task list built from them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EloixClient.IndexServer
{
    public partial class IndexServerArchive
    {
        readonly Dictionary<int, Reminder> reminders = new Dictionary<int, Reminder>();
        readonly Dictionary<int, WFDiagram> workflows = new Dictionary<int, WFDiagram>();
        int nextReminderId = 1, nextFlowId = 1;

        // Starts a workflow on an entry; nodes without an enter date wait, and if none has one the first node is entered now.
        public int StartWorkflow(string name, int objId, params WFNode[] nodes)
        {
            lock (Sync)
            {
                if (!entries.ContainsKey(objId)) throw new ArgumentException("No such entry: " + objId);
                var flow = new WFDiagram { id = nextFlowId++, name = name, objId = objId.ToString(), ownerId = ADMIN_ID, ownerName = "Administrator", nodes = Copy(nodes) ?? new WFNode[0] };
                foreach (var n in flow.nodes)
                    if (n.userId >= 0 && accounts.TryGetValue(n.userId, out var a)) n.userName = a.Info.name;
                if (flow.nodes.Length > 0 && flow.nodes.All(n => n.enterDateIso == null)) flow.nodes[0].enterDateIso = Now();
                workflows[flow.id] = flow;
                return flow.id;
            }
        }

        internal WFDiagram CheckoutWorkFlow(IXSession s, string flowId)
        {
            if (!int.TryParse(flowId, out var id) || !workflows.TryGetValue(id, out var flow)) throw Fail(ERR_NOT_FOUND, "Workflow not found", flowId);
            Need(s, Resolve(flow.objId), ACCESS_READ);
            return Copy(flow);
        }

        // Without receivers the reminder goes to its receiverId, or to the session's user; a group receiver reaches its members if asked.
        internal int[] CheckinReminder(IXSession s, Reminder reminder, UserName[] receivers, bool inclGroupMembers)
        {
            if (reminder == null) throw Fail(ERR_INVALID, "No reminder given", "reminder");
            if (reminder.id > 0)
            {
                if (!reminders.TryGetValue(reminder.id, out var old)) throw Fail(ERR_NOT_FOUND, "Reminder not found", reminder.id.ToString());
                if (s.User.id != ADMIN_ID && old.senderId != s.User.id && old.receiverId != s.User.id) throw Fail(ERR_ACCESS, "Access denied", reminder.id.ToString());
                old.name = reminder.name; old.desc = reminder.desc; old.prio = reminder.prio; old.dueDateIso = reminder.dueDateIso; old.objId = reminder.objId;
                return new[] { old.id };
            }
            var ids = receivers?.Select(r => r.id) ?? new[] { reminder.receiverId >= 0 ? reminder.receiverId : s.User.id };
            if (inclGroupMembers)
                ids = ids.SelectMany(id => accounts.TryGetValue(id, out var g) && g.Info.type == TYPE_GROUP ? accounts.Values.Where(a => a.Info.type == TYPE_USER && MemberIds(a.Info.id).Contains(id)).Select(a => a.Info.id) : new[] { id });
            var result = new List<int>();
            foreach (var id in ids.Distinct())
            {
                if (!accounts.TryGetValue(id, out var acc)) throw Fail(ERR_NOT_FOUND, "User not found", id.ToString());
                var r = Copy(reminder);
                r.id = nextReminderId++; r.receiverId = id; r.receiverName = acc.Info.name; r.senderId = s.User.id; r.senderName = s.User.name;
                r.createDateIso = Now(); r.deleted = false;
                reminders[r.id] = r;
                result.Add(r.id);
            }
            return result.ToArray();
        }

        internal void DeleteReminders(IXSession s, int[] ids)
        {
            foreach (var id in ids ?? new int[0])
            {
                if (!reminders.TryGetValue(id, out var r)) throw Fail(ERR_NOT_FOUND, "Reminder not found", id.ToString());
                if (s.User.id != ADMIN_ID && r.senderId != s.User.id && r.receiverId != s.User.id) throw Fail(ERR_ACCESS, "Access denied", id.ToString());
                reminders.Remove(id);
            }
        }

        // The tasks of the given users (default: the session's user) and their groups: reminders and entered, unfinished workflow nodes.
        internal SearchState FindTasks(IXSession s, FindTasksInfo info)
        {
            var ids = new HashSet<int>((info?.userIds ?? new[] { s.User.id }).SelectMany(MemberIds));
            bool all = info == null || !info.inclReminders && !info.inclWorkflows;
            var tasks = new List<object>();
            if (all || info.inclReminders)
                tasks.AddRange(reminders.Values.Where(r => ids.Contains(r.receiverId)).OrderBy(r => r.id)
                    .Select(r => new UserTask { reminder = Copy(r), sord = SordFor(s, r.objId) }));
            if (all || info.inclWorkflows)
                foreach (var f in workflows.Values.Where(f => !f.finished))
                    foreach (var n in f.nodes.Where(n => n.enterDateIso != null && n.exitDateIso == null && ids.Contains(n.userId)))
                        tasks.Add(new UserTask
                        {
                            wfNode = new WFCollectNode { flowId = f.id, flowName = f.name, nodeId = n.id, nodeName = n.name, comment = n.comment, objId = int.Parse(f.objId),
                                userId = n.userId, userName = n.userName, prio = n.prio, enterDateIso = n.enterDateIso },
                            sord = SordFor(s, int.Parse(f.objId))
                        });
            return new SearchState { Kind = 't', Items = tasks };
        }

        Sord SordFor(IXSession s, int objId) =>
            entries.TryGetValue(objId, out var e) && (AccessOf(s, e.Sord.aclItems) & ACCESS_READ) != 0 ? ToClient(s, e) : null;
    }
}
