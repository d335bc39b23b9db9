// Stand-in for BPS.Telemetry: the dialog imports the namespace and calls none of its members.
namespace BPS.Telemetry { }
