/*
 * Keeps a persisted singleton file holding a list of data segments of different concrete types.
 * Segments are found by type and created with default values on first request. Writing relies on
 * the serializer emitting a "$type" name for each segment. Reading uses a custom converter that
 * restores each element from that name. The file is stored as "hive_data" in native scope, keeping
 * the previous copy.
 */
using System;
using System.Collections.Generic;
using Hive.IO.Storages;
using Hive.IO.Storages.PlatformFileSystem;
using Hive.IO.StorageFiles;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Hive
{
	internal sealed class HiveHostData : StorageFileSingleton<HiveHostData>
	{
		private class DataSegmentsCollectionJsonConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return typeof(List<HiveHostDataSegment>).IsAssignableFrom(objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				List<HiveHostDataSegment> list = null;
				JArray jArray = JArray.Load(reader);
				if (jArray != null)
				{
					list = new List<HiveHostDataSegment>();
					foreach (JToken item in jArray)
					{
						if (item.Type != JTokenType.Object)
						{
							continue;
						}
						// Non-object entries and names that no longer resolve to a type are
						// dropped silently, so renaming a segment class loses its saved data.
						Type type = Type.GetType((string)item["$type"]);
						if (type != null)
						{
							list.Add((HiveHostDataSegment)item.ToObject(type, serializer));
						}
					}
				}
				return list;
			}

			/// <summary>
			/// With writing disabled, Json.NET writes the list itself, and
			/// ItemTypeNameHandling.Objects adds the "$type" field that ReadJson needs.
			/// </summary>
			public override bool CanWrite => false;

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}
		}

		[JsonConverter(typeof(DataSegmentsCollectionJsonConverter))]
		[JsonProperty("$dataSegments", NullValueHandling = NullValueHandling.Ignore, ItemTypeNameHandling = TypeNameHandling.Objects)]
		private List<HiveHostDataSegment> _dataSegments = null;

		public HiveHostData()
		{
		}

		internal void RegisterDataSegment(HiveHostDataSegment dataSegment)
		{
			if (_dataSegments == null)
			{
				_dataSegments = new List<HiveHostDataSegment>();
			}
			_dataSegments.Add(dataSegment);
		}

		internal TSegment FindDataSegment<TSegment>() where TSegment : HiveHostDataSegment
		{
			// Returns the first entry that is TSegment or a subclass of it; if duplicates exist,
			// the earliest registered wins.
			return _dataSegments != null ? _dataSegments.Find(item => item is TSegment) as TSegment : null;
		}

		internal TSegment GetOrCreateDataSegment<TSegment>() where TSegment : HiveHostDataSegment, new()
		{
			var segment = FindDataSegment<TSegment>();
			if (segment == null)
			{
				segment = new TSegment();
				// A new segment gets its defaults before it is registered, so callers never see it
				// uninitialised.
				segment.ResetToDefault();
				RegisterDataSegment(segment);
			}
			return segment;
		}

		internal HiveHostDataSegment[] GetDataSegments()
		{
			// Returns a copy, so callers cannot change the registered list; returns null when
			// nothing is registered.
			return _dataSegments != null ? _dataSegments.ToArray() : null;
		}

		protected override IStorageFileDefinition GetFileDefinition()
		{
			return new PlatformFileSystemStorageFileDefinition("hive_data", typeof(HiveHostData), FileSystemStorageScope.Native, BackupMode.KeepPreviousCopy);
		}

		public override void ResetToDefault()
		{
			if (_dataSegments != null)
			{
				foreach (var dataSegment in _dataSegments)
				{
					dataSegment.ResetToDefault();
				}
			}
		}
	}
}
