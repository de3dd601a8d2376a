/*
 * Shows a round trip between a string record and a Person. TypePopulator reads the record into an
 * object and writes that object back as a dictionary, and both are printed as JSON. Given a URL
 * argument, the program then posts to it and prints either the reply fields or the error text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Selmelio.Core;

namespace Example
{
    public class Person
    {
        /// <summary>
        /// Reads and writes this property under the record key "userid" rather than under its own
        /// name.
        /// </summary>
        [DatabaseColumn("UserID")]
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime Born { get; set; }
        public bool Active { get; set; }
    }

    /// <summary>
    /// Reads a record into a Person and writes it back; given a URL, also posts to it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var record = new Dictionary<string, string>
            {
                {"userid", "7"}, {"name", "Ann"}, {"born", "1990-05-17 08:30:00"}, {"active", "true"}
            };
            var populator = new TypePopulator<Person>();
            var person = populator.CreateInstance(record);
            Console.WriteLine("read:    " + JsonConvert.SerializeObject(person));
            Console.WriteLine("written: " + JsonConvert.SerializeObject(populator.ToDataDictionary(person)));

            if (args.Length == 0)
                return;

            // Success is reported only by the return value; on failure the response is null, so
            // only errorMessage is read.
            if (new Selmelio.Curl.Class1().SendPost(args[0], out var response, out var errorMessage))
                Console.WriteLine("status " + response.status + ", someData " + response.someData);
            else
                Console.WriteLine(errorMessage);
        }
    }
}
