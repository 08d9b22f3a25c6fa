// Stand-in for the framework's entity persistence: every entity is one row of the table
// entity (id, type, data), its data the entity serialised as JSON, on PostgreSQL.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Fenlalio.CommonLibrary.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Npgsql;

namespace Fenlalio.CommonLibrary.Entities
{
    public class EntityList<T> : List<T>
    {
    }

    /// <summary>The ids of the entities an entity aggregates.</summary>
    public class AggregationList : List<long>
    {
        public void Add(BaseEntity entity)
        {
            Add(entity.Id);
        }
    }

    public abstract class BaseEntity
    {
        private static readonly Random random = new Random();

        public long Id { get; set; }

        [JsonIgnore]
        public bool IsNew
        {
            get { return Id == 0; }
        }

        public static long GenerateRandomId()
        {
            lock (random)
            {
                var bytes = new byte[8];
                random.NextBytes(bytes);
                return (BitConverter.ToInt64(bytes, 0) & long.MaxValue) | 1;
            }
        }

        /// <summary>Runs before the entity is written, to complete what it needs stored.</summary>
        protected virtual void OnPersisting()
        {
        }

        public void Persist()
        {
            OnPersisting();
            EntityStore.Save(this);
        }
    }

    /// <summary>Reads back the stored entities of one type.</summary>
    public class EntityRepository<T> where T : BaseEntity
    {
        public CustomList<T> GetAll()
        {
            var list = new CustomList<T>();
            list.AddRange(EntityStore.Load<T>());
            return list;
        }
    }

    public static class BaseEntityDeserializer
    {
        private static readonly HashSet<Assembly> assemblies = new HashSet<Assembly>();

        /// <summary>Lets the store read back the types of the assembly.</summary>
        public static void AddAssemblyTypes(Assembly assembly)
        {
            lock (assemblies) assemblies.Add(assembly);
        }

        internal static Type FindType(string fullName)
        {
            lock (assemblies)
            {
                var type = assemblies.Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                if (type == null) throw new JsonSerializationException("Type not registered with the deserializer: " + fullName);
                return type;
            }
        }
    }

    public static class EntityStore
    {
        private static string connectionString;

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            SerializationBinder = new RegisteredTypesBinder(),
            Converters = { new StringEnumConverter() }
        };

        /// <summary>Defaults to the connection string named AlneDex in the configuration.</summary>
        public static string ConnectionString
        {
            get { return connectionString ?? ConfigurationManager.ConnectionStrings["AlneDex"].ConnectionString; }
            set { connectionString = value; }
        }

        public static void Open()
        {
            using (var connection = Connect())
            using (var command = new NpgsqlCommand("create table if not exists entity (id bigint primary key, type text not null, data jsonb not null)", connection))
            {
                command.ExecuteNonQuery();
            }
        }

        public static void Close()
        {
            NpgsqlConnection.ClearAllPools();
        }

        internal static void Save(BaseEntity entity)
        {
            using (var connection = Connect())
            {
                if (entity.IsNew)
                {
                    using (var next = new NpgsqlCommand("select coalesce(max(id), 0) + 1 from entity", connection))
                    {
                        entity.Id = (long)next.ExecuteScalar();
                    }
                }
                const string upsert = "insert into entity (id, type, data) values (@id, @type, @data::jsonb) " +
                                      "on conflict (id) do update set type = excluded.type, data = excluded.data";
                using (var command = new NpgsqlCommand(upsert, connection))
                {
                    command.Parameters.AddWithValue("id", entity.Id);
                    command.Parameters.AddWithValue("type", entity.GetType().FullName);
                    command.Parameters.AddWithValue("data", JsonConvert.SerializeObject(entity, settings));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>The stored entities of the type, in the order they were first stored.</summary>
        internal static IEnumerable<T> Load<T>() where T : BaseEntity
        {
            BaseEntityDeserializer.AddAssemblyTypes(typeof(T).Assembly);
            var entities = new List<T>();
            using (var connection = Connect())
            using (var command = new NpgsqlCommand("select id, data::text from entity where type = @type order by id", connection))
            {
                command.Parameters.AddWithValue("type", typeof(T).FullName);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var entity = JsonConvert.DeserializeObject<T>(reader.GetString(1), settings);
                        entity.Id = reader.GetInt64(0);
                        entities.Add(entity);
                    }
                }
            }
            return entities;
        }

        private static NpgsqlConnection Connect()
        {
            var connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        private class RegisteredTypesBinder : ISerializationBinder
        {
            public void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = serializedType.FullName;
            }

            public Type BindToType(string assemblyName, string typeName)
            {
                return BaseEntityDeserializer.FindType(typeName);
            }
        }
    }
}

namespace Fenlalio.CommonLibrary.Entities.Common
{
    public enum BaseStateEnum
    {
        Active
    }
}

namespace Fenlalio.CommonLibrary.Entities.Documents
{
    public enum FileStateEnum
    {
        READY
    }

    public enum DocumentStateEnum
    {
        READY
    }

    public class File
    {
        public string Description { get; set; }

        public string FileId { get; set; }

        public string Hash { get; set; }

        public string Name { get; set; }

        public FileStateEnum State { get; set; }

        public string Storage { get; set; }
    }

    /// <summary>An archived file as the platform stores it.</summary>
    public class Document : BaseEntity
    {
        public File File { get; set; }

        public string Description { get; set; }

        public string KeyLocation { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string FileId { get; set; }

        public DocumentStateEnum State { get; set; }
    }
}
