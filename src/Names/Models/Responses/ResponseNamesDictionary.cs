/*
 * One name text per combined record id. Result starts empty, and Alert starts null.
 */
using System.Collections.Generic;
using SMLite.Models;

namespace SMModels.Names.Responses
{
    public class ResponseNamesDictionary
    {
        public Alert Alert { get; set; }
        public Dictionary<ulong, string> Result { get; set; } = new Dictionary<ulong, string>();
    }
}
