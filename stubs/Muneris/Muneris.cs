// Stand-in for the Muneris SDK (plain stand-in: event reporting, ad takeovers and the store). It
// prints what the service would show; the host sets which takeovers are on offer, and the store
// answers unpaid unless a test's own call has marked a package paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Muneris.Takeover;
using Muneris.VirtualStore;

namespace Muneris
{
	public interface IMunerisCallback { }

	public class MunerisCallbackUnityMessage
	{
		public string Method;
	}

	public interface IMunerisCallbackUnityMessageHandler
	{
		void HandleMessage(MunerisCallbackUnityMessage munerisUnityMessage, IMunerisCallback munerisCallback);
	}

	public static class Muneris
	{
		static readonly List<IMunerisCallback> callbacks = new List<IMunerisCallback>();

		public static void AddCallback(IMunerisCallback callback) { callbacks.Add(callback); }

		// No server here sends cargo.
		public static Dictionary<string, object> GetCargo() { return new Dictionary<string, object>(); }

		internal static void Reset()
		{
			callbacks.Clear();
			Takeovers.offers.Clear();
			VirtualStore.VirtualStore.paid.Clear();
		}

		internal static IEnumerable<T> Listeners<T>() { return callbacks.OfType<T>().ToArray(); }
	}
}

namespace Muneris.AppEvent
{
	public static class AppEvents
	{
		/// <summary>Prints the event; a takeover on offer then runs on each takeover listener.</summary>
		public static void Report(string name, Hashtable parameters = null)
		{
			string detail = parameters == null ? "" : " " + string.Join(", ", parameters.Keys.Cast<object>().Select(k => k + "=" + parameters[k]));
			Console.WriteLine("[event] " + name + detail);
			if (Takeovers.CheckAvailability(name).AvailableCount > 0) Takeovers.Run(name);
		}
	}
}

namespace Muneris.AppVersionCheck
{
	public interface IAppVersionCheckCallback : IMunerisCallback { }

	public class NewAppVersion { }
}

namespace Muneris.CrashReport
{
	public interface ICrashReportCallback : IMunerisCallback
	{
		void OnPreviousSessionCrash();
	}
}

namespace Muneris.Takeover
{
	public class TakeoverEvent
	{
		public string Event;
	}

	public class TakeoverException : Exception { }

	public class TakeoverAvailability
	{
		public int? AvailableCount;
	}

	public interface ITakeoverCallback : IMunerisCallback
	{
		void OnTakeoverRequestStart(TakeoverEvent takeoverEvent);
		void OnTakeoverLoaded(TakeoverEvent takeoverEvent);
		void OnTakeoverDismiss(TakeoverEvent takeoverEvent);
		void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent);
	}

	public static class Takeovers
	{
		internal static readonly Dictionary<string, int> offers = new Dictionary<string, int>();

		public static bool ShowBuiltinUI { get; set; }

		/// <summary>Stand-in only: how many of a takeover the ad server has ready.</summary>
		public static void Offer(string name, int count) { offers[name] = count; }

		public static TakeoverAvailability CheckAvailability(string name)
		{
			int count;
			offers.TryGetValue(name, out count);
			return new TakeoverAvailability { AvailableCount = count };
		}

		internal static void Run(string name)
		{
			TakeoverEvent e = new TakeoverEvent { Event = name };
			foreach (ITakeoverCallback cb in Muneris.Listeners<ITakeoverCallback>()) cb.OnTakeoverRequestStart(e);
			Console.WriteLine("[takeover] " + name);
			foreach (ITakeoverCallback cb in Muneris.Listeners<ITakeoverCallback>()) cb.OnTakeoverLoaded(e);
			foreach (ITakeoverCallback cb in Muneris.Listeners<ITakeoverCallback>()) cb.OnTakeoverDismiss(e);
			foreach (ITakeoverCallback cb in Muneris.Listeners<ITakeoverCallback>()) cb.OnTakeoveRequestEnd(e);
		}
	}
}

namespace Muneris.VirtualStore
{
	public class ProductPackage
	{
		public string PackageId;
	}

	public class ProductMessage
	{
		public string PackageId;
		public override string ToString() { return PackageId; }
	}

	public class VirtualStoreException : Exception
	{
		public VirtualStoreException(string message) : base(message) { }
	}

	public interface IPurchaseStatusCallback : IMunerisCallback
	{
		void OnProductPackagePurchase(ProductPackage productPackage, VirtualStoreException exception);
		void OnProductPackageRestore(List<ProductPackage> productPackages, VirtualStoreException exception);
	}

	public interface IProductMessageCallback : IMunerisCallback
	{
		void OnProductMessageReceive(ProductMessage productMessage);
	}

	public static class VirtualStore
	{
		internal static readonly List<string> paid = new List<string>();

		/// <summary>Stand-in only, for a test's own use: the player has paid for this package.</summary>
		public static void MarkPaid(string packageId) { paid.Add(packageId); }

		public static void Purchase(string packageId)
		{
			Console.WriteLine("[store] purchase " + packageId);
			ProductPackage package = new ProductPackage { PackageId = packageId };
			bool isPaid = paid.Contains(packageId);
			VirtualStoreException unpaid = isPaid ? null : new VirtualStoreException("not paid: " + packageId);
			foreach (var cb in Muneris.Listeners<IPurchaseStatusCallback>()) cb.OnProductPackagePurchase(package, unpaid);
			if (isPaid) Deliver(packageId);
		}

		public static void Restore()
		{
			Console.WriteLine("[store] restore");
			List<ProductPackage> packages = paid.Select(id => new ProductPackage { PackageId = id }).ToList();
			foreach (var cb in Muneris.Listeners<IPurchaseStatusCallback>()) cb.OnProductPackageRestore(packages, null);
			foreach (string id in paid.ToArray()) Deliver(id);
		}

		static void Deliver(string packageId)
		{
			foreach (var cb in Muneris.Listeners<IProductMessageCallback>()) cb.OnProductMessageReceive(new ProductMessage { PackageId = packageId });
		}
	}
}
