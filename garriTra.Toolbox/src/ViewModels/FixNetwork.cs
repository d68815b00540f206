/*
 * Pings two service hosts in turn and stops at the first that does not answer, turning the last
 * ping status into a Solution message; it has no fix action. PingHost records each reply's status
 * in _ipStatus, and Check reads that field right after a failed ping.
 */
using System.Net.NetworkInformation;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;

namespace garriTra.Toolbox.ViewModels
{
    public class FixNetwork : FixItemInfo
    {
        /// <summary>
        /// Status of the most recent ping reply; it keeps its previous value when Send throws.
        /// </summary>
        private IPStatus _ipStatus;
        public override FixType CheckFixType => FixType.Network;

        internal override void Check()
        {
            Status = StatusType.Checking;
            // Cleared first because the default case below appends to Solution.
            Solution = string.Empty;
            var destinations = new[] { "api.service.example", "files.service.example" };
            foreach (var destination in destinations)
            {
                if (!PingHost(destination))
                {
                    Status = StatusType.Failed;
                    switch (_ipStatus)
                    {
                        case IPStatus.DestinationNetworkUnreachable:
                        case IPStatus.DestinationHostUnreachable:
                        case IPStatus.DestinationProtocolUnreachable:
                        case IPStatus.DestinationPortUnreachable:
                            Solution = Resources.Toolbox_NetworkDestination;
                            break;
                        case IPStatus.TimedOut:
                            Solution = Resources.Toolbox_NetworkTimeout;
                            break;
                        case IPStatus.BadRoute:
                            Solution = Resources.Toolbox_NetworkBadRoute;
                            break;
                        // Reached when the failure came from a PingException while _ipStatus still
                        // held Success, for example the first host replied and the second threw;
                        // Solution then stays empty.
                        case IPStatus.Success:
                            break;
                        default:
                            // For any other status, such as TtlExpired, the line names the
                            // destination and the status; Solution was cleared and the method
                            // returns next, so it holds only this line.
                            Solution += $"{Resources.Toolbox_NetworkDestination} -> {destination}, {_ipStatus}\n";
                            break;
                    }
                    return;
                }
            }

            Status = StatusType.Success;
        }

        /// <summary>
        /// Left empty, so FixCommand has no effect for this item.
        /// </summary>
        internal override void ExecuteFixCommand()
        {
        }

        public bool PingHost(string nameOrAddress)
        {
            var pinged = false;
            var pinger = new Ping();
            try
            {
                var reply = pinger.Send(nameOrAddress);
                if (reply != null)
                {
                    _ipStatus = reply.Status;
                    pinged = reply.Status == IPStatus.Success;
                }
            }
            catch (PingException)
            {
                // PingException is thrown, for example, when the host name cannot be resolved.
                return false;
            }
            return pinged;
        }
    }
}
