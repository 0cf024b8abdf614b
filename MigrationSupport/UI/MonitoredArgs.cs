/*
 * Carries the data for an event about a member access: the member's name, whether it is a property
 * or a method, and extra text. Each factory method sets one kind flag. ToString joins kind, name
 * and extra, and gives "Empty" when all are blank.
 */
using System;

namespace MigrationSupportUI
{
    public class MonitoredArgs: EventArgs
    {
        public string MemberName { get; internal set; }
        public bool IsProperty { get; internal set; }
        public bool IsMethod { get; internal set; }
        public string Extra { get; internal set; }

        public override string ToString()
        {
            string res = (IsProperty ? "Property" : "") + (IsMethod ? "Method" : "") + " " + MemberName + " " + Extra;
            if (res.Trim() == "") res = "Empty";
            return res;
        }

        public static MonitoredArgs MethodArgs(string member, string extra = "")
        {
            return new MonitoredArgs() { IsMethod = true, MemberName  = member, Extra = extra };
        }

        public static MonitoredArgs PropertyArgs(string member, string extra = "" ) 
        {
            return new MonitoredArgs() { IsProperty = true, MemberName = member, Extra = extra };
        }
    }
}
