using System;
using System.Collections.Generic;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Represents a mapping between IP addresses and their corresponding subnet masks.
    /// </summary>
    public class IpSubnetMap
    {
        /// <summary>
        /// Keys are compared with the default ordinal string comparer, so two spellings of the same
        /// address are stored as separate entries.
        /// </summary>
        private readonly Dictionary<string, string> ipToSubnetMaskMap = new Dictionary<string, string>();

        /// <summary>
        /// Adds a mapping between an IP address and its subnet mask.
        /// </summary>
        /// <param name="ipAddress">The IP address.</param>
        /// <param name="subnetMask">The subnet mask.</param>
        public void AddMapping(string ipAddress, string subnetMask)
        {
            // A later mapping for an existing address replaces the earlier mask, so the last call
            // wins and the map never holds duplicates.
            if (!ipToSubnetMaskMap.ContainsKey(ipAddress))
            {
                ipToSubnetMaskMap[ipAddress] = subnetMask;
            }
            else
            {
                Console.WriteLine($"IP address already exists. Updating subnet mask.");
                ipToSubnetMaskMap[ipAddress] = subnetMask;
            }
        }

        /// <summary>
        /// Gets the subnet mask for a given IP address.
        /// </summary>
        /// <param name="ipAddress">The IP address.</param>
        /// <returns>The subnet mask if found, otherwise null.</returns>
        public string GetSubnetMask(string ipAddress)
        {
            // An address that was never added gives null rather than an exception, so callers must
            // check for null before using the mask.
            if (ipToSubnetMaskMap.TryGetValue(ipAddress, out string subnetMask))
            {
                return subnetMask;
            }
            else
            {
                Console.WriteLine($"IP address not found in the map.");
                return null;
            }
        }

        /// <summary>
        /// Clears all mappings between IP addresses and their subnet masks.
        /// </summary>
        public void Clear()
        {
            // This only empties the map; the instance can be reused for new mappings straight
            // away.
            ipToSubnetMaskMap.Clear();
            Console.WriteLine($"IP/SubnetMask map has been cleared.");
        }
    }
}
