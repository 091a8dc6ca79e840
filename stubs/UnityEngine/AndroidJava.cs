// Stand-in for the engine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaException). There is no Java here: a Java class name "a.b.C" names the C# stand-in class
// whose full name is exactly "a.b.C" (looked up in the loaded assemblies, then in "Stubs"), and calls
// go to its members of the same name by reflection: static ones for a class, instance ones for an
// object. Objects returned as AndroidJavaObject are wrapped; AndroidJavaObject arguments reach the
// stand-in unwrapped; an AndroidJavaProxy is handed over as it is, and the stand-in calls it back
// through Invoke, which runs the proxy's method of that name, as the engine does for Java callbacks.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		const BindingFlags InstanceMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		const BindingFlags StaticMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

		// The stand-in object, or null for a class.
		readonly object target;
		readonly Type type;

		internal AndroidJavaObject(object target, Type type)
		{
			this.target = target;
			this.type = type;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(target, InstanceMembers, methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(Invoke(target, InstanceMembers, methodName, args));
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return Convert<FieldType>(GetMember(target, InstanceMembers, fieldName));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(null, StaticMembers, methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(Invoke(null, StaticMembers, methodName, args));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Convert<FieldType>(GetMember(null, StaticMembers, fieldName));
		}

		public void Dispose()
		{
		}

		internal static Type FindClass(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type found = assembly.GetType(className, false);
				if (found != null)
				{
					return found;
				}
			}
			try
			{
				Type found = Assembly.Load("Stubs").GetType(className, false);
				if (found != null)
				{
					return found;
				}
			}
			catch (Exception)
			{
			}
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		object Invoke(object on, BindingFlags flags, string methodName, object[] args)
		{
			if (args == null)
			{
				args = new object[0];
			}
			object[] unwrapped = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject wrapped = args[i] as AndroidJavaObject;
				unwrapped[i] = wrapped != null ? wrapped.target : args[i];
			}
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name == methodName && Accepts(method.GetParameters(), unwrapped))
				{
					try
					{
						return method.Invoke(on, unwrapped);
					}
					catch (TargetInvocationException e)
					{
						throw new AndroidJavaException(type.FullName + "." + methodName + ": " + e.InnerException.Message);
					}
				}
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " arguments in " + type.FullName);
		}

		object GetMember(object on, BindingFlags flags, string fieldName)
		{
			FieldInfo field = type.GetField(fieldName, flags);
			if (field != null)
			{
				return field.GetValue(on);
			}
			PropertyInfo property = type.GetProperty(fieldName, flags);
			if (property != null)
			{
				return property.GetValue(on);
			}
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + fieldName + " in " + type.FullName);
		}

		static bool Accepts(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
			{
				return false;
			}
			for (int i = 0; i < args.Length; i++)
			{
				Type parameterType = parameters[i].ParameterType;
				if (args[i] == null ? parameterType.IsValueType : !parameterType.IsInstanceOfType(args[i]))
				{
					return false;
				}
			}
			return true;
		}

		static T Convert<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return value == null ? default(T) : (T)(object)new AndroidJavaObject(value, value.GetType());
			}
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>Throws AndroidJavaException when no stand-in class has that name.</summary>
		public AndroidJavaClass(string className) : base(null, FindClass(className))
		{
		}
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterfaceName;

		public AndroidJavaProxy(string javaInterface)
		{
			javaInterfaceName = javaInterface;
		}

		/// <summary>The Java side's callback: runs this proxy's method named methodName (private ones too).</summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			if (args == null)
			{
				args = new object[0];
			}
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.GetParameters().Length == args.Length)
					{
						object result;
						try
						{
							result = method.Invoke(this, args);
						}
						catch (TargetInvocationException e)
						{
							System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
							throw;
						}
						return result == null ? null : new AndroidJavaObject(result, result.GetType());
					}
				}
			}
			throw new AndroidJavaException("No such proxy method: " + GetType().Name + "." + methodName + " with " + args.Length + " arguments");
		}
	}
}
