/*
 * Produces GUID strings that are absent from a caller-supplied collection of ids already in use.
 */
using System;
using System.Collections.Generic;

namespace ElleLia.Helpers
{
    public class UuidGenerator
    {
        public string GetNewUuid(ICollection<string> p_lookup)
        {
            string uuid = string.Empty;

            // Draws again until the candidate is not in p_lookup. The lookup is not updated here,
            // so the caller must add the result for later calls to stay unique.
            do
            {
                uuid = Guid.NewGuid().ToString();
            }
            while (string.IsNullOrEmpty(uuid) || !IsUnique(uuid, p_lookup));

            return uuid;
        }

        private bool IsUnique(string p_uuidCandidate, ICollection<string> p_lookup)
        {
            return !p_lookup.Contains(p_uuidCandidate);
        }
    }
}
