// Stands in for Unity's legacy networking: the host sets the role as the menu that joined the game would; an RPC runs its local part at once and hands the rest to the host.
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode
	{
		Server,
		Others,
		All
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public struct NetworkPlayer
	{
		public int index;

		public override string ToString()
		{
			return index.ToString();
		}
	}

	public static class Network
	{
		public static bool isServer;
		/// <summary>What leaves this machine: the view's object, the RPC name and its arguments. The host prints it.</summary>
		public static Action<NetworkView, string, object[]> Sent = (view, name, args) => Engine.Print("rpc: " + name + Format(args));

		/// <summary>This machine hosts a game from now on.</summary>
		public static void InitializeServer(int connections, int listenPort, bool useNat)
		{
			isServer = true;
		}

		public static void SetReceivingEnabled(NetworkPlayer player, int group, bool enabled)
		{
		}

		public static void SetSendingEnabled(int group, bool enabled)
		{
		}

		internal static string Format(object[] args)
		{
			string s = "";
			foreach (object a in args)
			{
				s += " " + Convert.ToString(a, CultureInfo.InvariantCulture);
			}
			return s;
		}
	}

	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.All || (mode == RPCMode.Server && Network.isServer))
			{
				Receive(name, args);
			}
			if (mode != RPCMode.Server || !Network.isServer)
			{
				Network.Sent(this, name, args);
			}
		}

		/// <summary>Runs the [RPC] method of that name on this view's object, converting text arguments to its parameter types; what it throws is logged.</summary>
		public bool Receive(string name, object[] args)
		{
			foreach (Component c in gameObject.GetComponents<Component>())
			{
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (m.Name != name || ps.Length != args.Length || !m.IsDefined(typeof(RPC), true))
						{
							continue;
						}
						object[] values = new object[ps.Length];
						bool fits = true;
						for (int i = 0; i < ps.Length && fits; i++)
						{
							fits = TryConvert(args[i], ps[i].ParameterType, out values[i]);
						}
						if (fits)
						{
							Engine.Guarded(() => Lifecycle.Run(m, c, values));
							return true;
						}
					}
				}
			}
			return false;
		}

		static bool TryConvert(object arg, Type type, out object value)
		{
			value = arg;
			if (arg != null && type.IsInstanceOfType(arg))
			{
				return true;
			}
			string s = Convert.ToString(arg, CultureInfo.InvariantCulture);
			try
			{
				value = Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
				return !(arg is float) || type == typeof(float) || type == typeof(double);
			}
			catch (FormatException)
			{
				return false;
			}
		}
	}
}
