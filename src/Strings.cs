/*
 * Holds shared string constants. The nested Keys class gives one lowercase spelling for each field
 * name, such as id, body or parentid, so callers don't repeat the literals.
 */
using Newtonsoft.Json;

namespace Selmelio.Core
{
    public static class Strings
    {
        #region Keys

        /// <summary>
        /// Being const, these values are copied into calling assemblies at build time, so changing
        /// one needs those callers rebuilt.
        /// </summary>
        public static class Keys
        {
            public const string Id = "id";
            public const string Body = "body";
            public const string CategoryId = "categoryid";
            public const string Description = "description";
            public const string ImageUrl = "imageurl";
            public const string Name = "name";
            public const string ListOrder = "listorder";
            public const string Active = "active";
            public const string Pid = "pid";
            public const string ParentId = "parentid";
            public const string Teaser = "teaser";
            public const string ThumbUrl = "thumburl";
        }

        
    #endregion
    }

}
