/*
 * Converts objects to and from BinaryFormatter bytes, either raw or as Base64 text. Both
 * Deserialize overloads attach RestrictedBinder, and each type named in the stream has to pass it.
 * Its assembly must be mscorlib, System, System.Core or this code's own assembly, and the resolved
 * type must then pass IsAllowed. Serializing uses no binder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class Serializer // 객체 직렬화/역직렬화
{
	class RestrictedBinder : SerializationBinder // 역직렬화 허용 어셈블리 제한
	{
		/// <summary>
		/// A type that fails either step throws SerializationException, which ends the whole
		/// Deserialize call.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			string name = new AssemblyName(assemblyName).Name;
			if (name != "mscorlib" && name != "System" && name != "System.Core"
				&& name != typeof(Serializer).Assembly.GetName().Name)
			{
				throw new SerializationException("Type not allowed: " + typeName);
			}
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type))
			{
				throw new SerializationException("Type not allowed: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Checks recursively: an array is judged by its element type and a generic type by all of
		/// its type arguments. For example, List&lt;int&gt; passes because int is primitive and
		/// List&lt;&gt; is in System.Collections.Generic, while Dictionary&lt;string, Action&gt;
		/// fails because Action is a delegate.
		/// </summary>
		static bool IsAllowed(Type type) // 게임 자체 타입, 기본 값 타입, 컬렉션만 허용
		{
			if (type.IsArray) return IsAllowed(type.GetElementType());
			if (type.Assembly == typeof(Serializer).Assembly) return true;
			if (typeof(Delegate).IsAssignableFrom(type)) return false;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
				|| type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
			{
				return true;
			}
			if (type.IsGenericType)
			{
				foreach (Type arg in type.GetGenericArguments())
				{
					if (!IsAllowed(arg)) return false;
				}
				// Nullable<T> is accepted here once its argument has passed, since its System
				// namespace would fail the collections check below.
				if (type.GetGenericTypeDefinition() == typeof(Nullable<>)) return true;
			}
			string asm = type.Assembly.GetName().Name;
			if (asm != "mscorlib" && asm != "System" && asm != "System.Core") return false;
			return type.Namespace == "System.Collections.Generic" || type.Namespace == "System.Collections";
		}
	}

	public static string ObjectToStringSerialize(object obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream, obj);
			stream.Flush();
			stream.Position = 0;
			// Text made here is read back by Deserialize<T>(string).
			return Convert.ToBase64String(stream.ToArray());
		}
	}

	public static byte[] ObjectToByteArraySerialize(object obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream, obj);
			stream.Flush();
			stream.Position = 0;
			return stream.ToArray();
		}
	}

	public static T Deserialize<T>(string base64Text)
	{
		// Null or empty text returns default(T) without deserializing, e.g. null for a class type
		// or 0 for int.
		if (base64Text != null && base64Text != string.Empty)
		{
			byte[] bytes = Convert.FromBase64String(base64Text);
			using (MemoryStream stream = new MemoryStream(bytes))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new RestrictedBinder();
				stream.Seek(0, SeekOrigin.Begin);
				// The cast throws InvalidCastException if the stored object is not a T.
				return (T)formatter.Deserialize(stream);
			}
		}
		return default(T);
	}

	public static T Deserialize<T>(byte[] byteData)
	{
		using (MemoryStream stream = new MemoryStream(byteData))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new RestrictedBinder();
			stream.Seek(0, SeekOrigin.Begin);
			return (T)formatter.Deserialize(stream);
		}
	}
}
