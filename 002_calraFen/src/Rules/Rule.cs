/*
 * Rules hold identity and change-stamp data, three enable flags, a trigger label, one action list
 * and two condition lists (conditions and exceptions). Evaluate vetoes an object when an exception
 * matches and otherwise asks whether all conditions hold. Execute runs the actions only after a
 * successful Evaluate. Clone yields a copy with the same ID and cloned part lists.
 */
using System;

namespace calraFen.Rules
{
    public class Rule : ICloneable
    {
        /// <summary>
        /// Every new instance gets a fresh ID, but Clone overwrites it so a copy keeps the
        /// original's identity.
        /// </summary>
        public Guid ID = Guid.NewGuid();
        public string ModifiedAt;
        public Guid ModifiedBy;
        public string Name;
        public string TriggerText;
        public bool EnabledManual;
        public bool EnabledFileImport;
        public bool EnabledDownload;

        /// <summary>
        /// Delegating to the named constructor keeps all defaults in one place.
        /// </summary>
        public Rule()
            : this("Neue Regel") { }

        /// <summary>
        /// All three enable flags start true, and the three part lists start as empty instances
        /// rather than null, so Evaluate, Execute and IsComplete can run on a freshly built rule.
        /// </summary>
        public Rule(string name)
        {
            Name = name;
            EnabledDownload = true;
            EnabledFileImport = true;
            EnabledManual = true;
            TriggerText = "Diese Regel anwenden";
            actions = new RuleActions();
            conditions = new RuleConditions();
            exceptions = new RuleConditions();
        }

        /// <summary>
        /// Marks the rule as changed by this device now.
        /// </summary>
        public void MarkChanged()
        {
            ModifiedAt = RecordChanges.Now(ModifiedAt);
            ModifiedBy = Global.DeviceId;
        }

        public override string ToString()
        {
            return Name;
        }

        private RuleActions actions;
        public RuleActions Actions
        {
            get { return actions; }
            set { actions = value; }
        }

        private RuleConditions conditions;
        public RuleConditions Conditions
        {
            get { return conditions; }
            set { conditions = value; }
        }

        private RuleConditions exceptions;
        public RuleConditions Exceptions
        {
            get { return exceptions; }
            set { exceptions = value; }
        }

        /// <summary>
        /// Exceptions are checked first, so a single matching exception rejects the object no
        /// matter what the conditions say.
        /// </summary>
        public bool Evaluate(object o)
        {
            if (exceptions.EvaluateOne(o))
                return false;

            return conditions.EvaluateAll(o);
        }

        /// <summary>
        /// Returns the evaluation result; actions run only when it is true, so a false return means
        /// nothing was executed.
        /// </summary>
        public bool Execute(object o)
        {
            bool result = Evaluate(o);
            if (result)
            {
                actions.Execute(o);
            }
            return result;
        }

        public bool IsComplete
        {
            // A rule counts as complete only when actions, conditions and exceptions all report
            // complete.
            get { return conditions.IsComplete && actions.IsComplete && exceptions.IsComplete; }
        }

        public object Clone()
        {
            // Starting from new Rule() sets defaults and a fresh ID, but every field below is then
            // overwritten, including ID. The part lists are replaced by their Clone results, so
            // the copy holds separate list objects.
            Rule rule = new Rule();
            rule.actions = (RuleActions)actions.Clone();
            rule.conditions = (RuleConditions)conditions.Clone();
            rule.exceptions = (RuleConditions)exceptions.Clone();
            rule.ID = ID;
            rule.ModifiedAt = ModifiedAt;
            rule.ModifiedBy = ModifiedBy;
            rule.Name = Name;
            rule.EnabledDownload = EnabledDownload;
            rule.EnabledFileImport = EnabledFileImport;
            rule.EnabledManual = EnabledManual;
            rule.TriggerText = TriggerText;
            return rule;
        }
    }
}
