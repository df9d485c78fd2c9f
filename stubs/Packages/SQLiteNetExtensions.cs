// Stand-in for the SQLiteNetExtensions package (not served by any registry): the relationship
// attributes the models carry and the extension methods the data layers call.
// A relationship attribute derives from sqlite-net's IgnoreAttribute, so CreateTable skips that property.
using System;
using System.Collections;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        protected RelationshipAttribute(string foreignKey = null, string inverseForeignKey = null)
        {
            ForeignKey = foreignKey;
            InverseForeignKey = inverseForeignKey;
        }

        public string ForeignKey { get; private set; }
        public string InverseForeignKey { get; private set; }
        public CascadeOperation CascadeOperations { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class OneToManyAttribute : RelationshipAttribute
    {
        public OneToManyAttribute(string inverseForeignKey = null, string inverseProperty = null) : base(null, inverseForeignKey)
        {
        }
    }

    public class ManyToOneAttribute : RelationshipAttribute
    {
        public ManyToOneAttribute(string foreignKey = null, string inverseProperty = null) : base(foreignKey)
        {
        }
    }

    public class OneToOneAttribute : RelationshipAttribute
    {
        public OneToOneAttribute(string foreignKey = null, string inverseProperty = null) : base(foreignKey)
        {
        }
    }
}

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        /// <summary>Deletes every given object by its primary key, in one transaction.</summary>
        public static void DeleteAll(this SQLiteConnection conn, IEnumerable objects, bool recursive = false)
        {
            conn.RunInTransaction(() =>
            {
                foreach (var item in objects)
                {
                    conn.Delete(item);
                }
            });
        }
    }
}
