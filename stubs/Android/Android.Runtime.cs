// Stands in for Android.Runtime of Mono.Android: the JNI layer the generated 003 binding calls. There is no JVM:
// JNIEnv keeps a small object table (handles -> Java class name, field values, managed peer); a set*/get*/is* call
// stores or reads a bean value, any other call is recorded under its name and answers a neutral value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	[StructLayout (LayoutKind.Explicit)]
	public struct JValue
	{
		[FieldOffset (0)] internal bool z;
		[FieldOffset (0)] internal int i;
		[FieldOffset (0)] internal long j;
		[FieldOffset (0)] internal float f;
		[FieldOffset (0)] internal double d;
		[FieldOffset (0)] internal IntPtr l;

		public JValue (bool value) : this () { z = value; }
		public JValue (int value) : this () { i = value; }
		public JValue (long value) : this () { j = value; }
		public JValue (float value) : this () { f = value; }
		public JValue (double value) : this () { d = value; }
		public JValue (IntPtr value) : this () { l = value; }
		public JValue (IJavaObject value) : this () { l = JNIEnv.ToLocalJniHandle (value); }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Returns the delegate as given; Mono.Android's version wraps it so that exceptions thrown
		/// into native code are caught and raised through the runtime's unhandled-exception path.
		/// </summary>
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	public static class Extensions
	{
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null)
				return null;
			// The Java class is never checked here, while Mono.Android throws InvalidCastException
			// when the Java object is not an instance of the target type.
			return instance as TResult ?? Java.Lang.Object.GetObject<TResult> (instance.Handle, JniHandleOwnership.DoNotTransfer);
		}
	}

	public static class CharSequence
	{
		public static Java.Lang.ICharSequence [] ArrayFromStringArray (string [] values)
		{
			if (values == null)
				return null;
			var result = new Java.Lang.ICharSequence [values.Length];
			for (int i = 0; i < values.Length; i++)
				result [i] = values [i] == null ? null : new Java.Lang.String (values [i]);
			return result;
		}

		public static IntPtr ToLocalJniHandle (Java.Lang.ICharSequence value) => JNIEnv.ToLocalJniHandle (value);
	}

	public static class JNIEnv
	{
		sealed class Peer
		{
			public string ClassName;
			public readonly Dictionary<string, object> Values = new Dictionary<string, object> ();
			public Java.Lang.Object Managed;
			public Array Elements;
		}

		sealed class Member
		{
			public string Name;
			public string Signature;
		}

		static readonly object sync = new object ();
		static readonly Dictionary<IntPtr, Peer> peers = new Dictionary<IntPtr, Peer> ();
		static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr> ();
		static readonly Dictionary<IntPtr, Member> members = new Dictionary<IntPtr, Member> ();
		static long next = 0x10000;

		static IntPtr NewHandle () => new IntPtr (System.Threading.Interlocked.Increment (ref next));

		static Peer PeerFor (IntPtr handle)
		{
			lock (sync)
				return handle != IntPtr.Zero && peers.TryGetValue (handle, out var p) ? p : null;
		}

		static IntPtr NewPeer (string className)
		{
			var h = NewHandle ();
			lock (sync)
				peers [h] = new Peer { ClassName = className };
			return h;
		}

		internal static void Attach (IntPtr handle, Java.Lang.Object managed)
		{
			lock (sync) {
				if (!peers.TryGetValue (handle, out var p))
					peers [handle] = p = new Peer { ClassName = GetJniName (managed.GetType ()) };
				p.Managed = managed;
			}
		}

		internal static IntPtr AllocateHandle (Java.Lang.Object managed)
		{
			var h = NewPeer (GetJniName (managed.GetType ()));
			Attach (h, managed);
			return h;
		}

		internal static object ManagedPeer (IntPtr handle) => PeerFor (handle)?.Managed;

		// For the Java side the stand-in gives (JavaSide): the object's Java class and a value a call stored on it.
		internal static string ClassNameOf (IntPtr handle) => PeerFor (handle)?.ClassName;

		internal static object StoredValue (IntPtr handle, string name)
		{
			var peer = PeerFor (handle);
			lock (sync)
				return peer != null && peer.Values.TryGetValue (name, out var v) ? v : null;
		}

		// Java calls a method on an object a managed class implements (a listener): the managed method registered
		// under that Java name runs.
		internal static void CallManaged (IntPtr target, string name, params object [] args)
		{
			var managed = ManagedPeer (target);
			var method = managed?.GetType ().GetInterfaces ().SelectMany (i => i.GetMethods ())
				.FirstOrDefault (m => m.GetCustomAttribute<RegisterAttribute> ()?.Name == name);
			method?.Invoke (managed, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Any name gets a handle, which is made once and then reused; JNI's FindClass returns null
		/// with a pending NoClassDefFoundError for an unknown class.
		/// </summary>
		public static IntPtr FindClass (string classname)
		{
			lock (sync) {
				if (!classes.TryGetValue (classname, out var h)) {
					classes [classname] = h = NewHandle ();
					peers [h] = new Peer { ClassName = classname };
				}
				return h;
			}
		}

		public static IntPtr FindClass (string classname, ref IntPtr cachedJniClassHandle)
		{
			if (cachedJniClassHandle == IntPtr.Zero)
				cachedJniClassHandle = FindClass (classname);
			return cachedJniClassHandle;
		}

		public static string GetJniName (Type type)
		{
			if (type == null)
				return null;
			return type.GetCustomAttribute<RegisterAttribute> (false)?.Name ?? type.FullName.Replace ('.', '/').Replace ('+', '$');
		}

		public static IntPtr GetObjectClass (IntPtr jobject) => FindClass (PeerFor (jobject)?.ClassName ?? "java/lang/Object");

		/// <summary>
		/// True for any non-null handle, whatever the class; JNI answers by the object's real type
		/// and returns true for a null object.
		/// </summary>
		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz) => obj != IntPtr.Zero;

		public static string GetClassNameFromInstance (IntPtr jobject) => (PeerFor (jobject)?.ClassName ?? "java/lang/Object").Replace ('/', '.');

		/// <summary>
		/// Hands back the same handle, and the Delete calls free nothing, so a handle stays valid
		/// and its peer stays in the table; real JNI gives a distinct global reference that must be
		/// deleted.
		/// </summary>
		public static IntPtr NewGlobalRef (IntPtr jobject) => jobject;
		public static void DeleteGlobalRef (IntPtr jobject) { }
		public static void DeleteLocalRef (IntPtr jobject) { }

		public static IntPtr ToLocalJniHandle (IJavaObject value)
		{
			if (value == null)
				return IntPtr.Zero;
			if (value is Java.Lang.Object o)
				return o.EnsureHandle ();
			return value.Handle;
		}

		static IntPtr NewMember (IntPtr jclass, string name, string sig)
		{
			var h = NewHandle ();
			lock (sync)
				members [h] = new Member { Name = name, Signature = sig };
			return h;
		}

		/// <summary>
		/// Each lookup makes a new id, even for the same name and signature, and none fails; JNI
		/// returns a stable id and raises NoSuchMethodError for an unknown method.
		/// </summary>
		public static IntPtr GetMethodID (IntPtr kls, string name, string signature) => NewMember (kls, name, signature);
		public static IntPtr GetStaticMethodID (IntPtr kls, string name, string signature) => NewMember (kls, name, signature);
		public static IntPtr GetFieldID (IntPtr kls, string name, string signature) => NewMember (kls, name, signature);
		public static IntPtr GetStaticFieldID (IntPtr kls, string name, string signature) => NewMember (kls, name, signature);

		static Member MemberFor (IntPtr id)
		{
			lock (sync)
				return members.TryGetValue (id, out var m) ? m : new Member { Name = "", Signature = "()V" };
		}

		// "(Landroid/view/View;IZ)V" -> ["L", "I", "Z"], "V"
		static List<string> ParameterKinds (string signature, out string ret)
		{
			var kinds = new List<string> ();
			int i = signature.IndexOf ('(') + 1;
			int end = signature.IndexOf (')');
			while (i < end) {
				int start = i;
				while (signature [i] == '[')
					i++;
				if (signature [i] == 'L')
					i = signature.IndexOf (';', i);
				i++;
				kinds.Add (signature.Substring (start, 1));
			}
			ret = signature.Substring (end + 1);
			return kinds;
		}

		static unsafe object [] Decode (string signature, JValue* args, out string ret)
		{
			var kinds = ParameterKinds (signature, out ret);
			var values = new object [kinds.Count];
			for (int n = 0; n < kinds.Count && args != null; n++) {
				switch (kinds [n]) {
				case "Z": values [n] = args [n].z; break;
				case "J": values [n] = args [n].j; break;
				case "F": values [n] = args [n].f; break;
				case "D": values [n] = args [n].d; break;
				case "L": case "[": values [n] = args [n].l; break;
				default: values [n] = args [n].i; break;
				}
			}
			return values;
		}

		static string BeanName (string name, int prefix) => char.ToLowerInvariant (name [prefix]) + name.Substring (prefix + 1);

		// The whole "Java side": setters store, getters read back, factories make a new object, the rest is recorded.
		static unsafe object Invoke (IntPtr target, IntPtr jmethod, JValue* args, bool isStatic)
		{
			var m = MemberFor (jmethod);
			var values = Decode (m.Signature, args, out var ret);
			var peer = PeerFor (target);
			if (peer == null)
				return null;
			lock (sync) {
				if (m.Name.StartsWith ("set") && m.Name.Length > 3 && values.Length == 1) {
					peer.Values [BeanName (m.Name, 3)] = values [0];
					return null;
				}
				if (values.Length == 0 && m.Name.StartsWith ("get") && m.Name.Length > 3 && peer.Values.TryGetValue (BeanName (m.Name, 3), out var got))
					return got;
				if (values.Length == 0 && m.Name.StartsWith ("is") && m.Name.Length > 2 && peer.Values.TryGetValue (BeanName (m.Name, 2), out var flag))
					return flag;
				peer.Values [m.Name] = values;
			}
			if (isStatic && ret.StartsWith ("L")) {
				var created = NewPeer (ret.Substring (1, ret.Length - 2));
				lock (sync)
					peers [created].Values [m.Name] = values;
				return created;
			}
			return null;
		}

		static T As<T> (object value) => value is T t ? t : default (T);

		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod) => Invoke (jobject, jmethod, null, false);
		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => Invoke (jobject, jmethod, parms, false);
		public static unsafe void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod) => Invoke (jobject, jmethod, null, false);
		public static unsafe void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => Invoke (jobject, jmethod, parms, false);
		public static unsafe int CallIntMethod (IntPtr jobject, IntPtr jmethod) => As<int> (Invoke (jobject, jmethod, null, false));
		public static unsafe int CallNonvirtualIntMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod) => As<int> (Invoke (jobject, jmethod, null, false));
		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod) => As<bool> (Invoke (jobject, jmethod, null, false));
		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => As<bool> (Invoke (jobject, jmethod, parms, false));
		public static unsafe bool CallNonvirtualBooleanMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod) => As<bool> (Invoke (jobject, jmethod, null, false));
		public static unsafe bool CallNonvirtualBooleanMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => As<bool> (Invoke (jobject, jmethod, parms, false));
		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod) => As<IntPtr> (Invoke (jobject, jmethod, null, false));
		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => As<IntPtr> (Invoke (jobject, jmethod, parms, false));
		public static unsafe IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod) => As<IntPtr> (Invoke (jobject, jmethod, null, false));
		public static unsafe IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod, JValue* parms) => As<IntPtr> (Invoke (jclass, jmethod, parms, true));

		/// <summary>
		/// The constructor signature and arguments are ignored: a new table entry is made for the
		/// class and no Java constructor runs, so FinishCreateInstance has nothing left to do.
		/// </summary>
		public static unsafe IntPtr StartCreateInstance (Type type, string jniCtorSignature) => NewPeer (GetJniName (type));
		public static unsafe IntPtr StartCreateInstance (Type type, string jniCtorSignature, JValue* constructorParameters) => NewPeer (GetJniName (type));
		public static unsafe IntPtr StartCreateInstance (string jniClassName, string jniCtorSignature) => NewPeer (jniClassName);
		public static unsafe IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId) => NewPeer (PeerFor (jclass)?.ClassName);
		public static unsafe IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => NewPeer (PeerFor (jclass)?.ClassName);
		public static unsafe void FinishCreateInstance (IntPtr instance, string jniCtorSignature) { }
		public static unsafe void FinishCreateInstance (IntPtr instance, string jniCtorSignature, JValue* constructorParameters) { }
		public static unsafe void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId) { }
		public static unsafe void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) { }

		static object GetValue (IntPtr jobject, IntPtr jfieldID)
		{
			var peer = PeerFor (jobject);
			var name = MemberFor (jfieldID).Name;
			lock (sync)
				return peer != null && peer.Values.TryGetValue (name, out var v) ? v : null;
		}

		static void SetValue (IntPtr jobject, IntPtr jfieldID, object value)
		{
			var peer = PeerFor (jobject);
			if (peer == null)
				return;
			lock (sync)
				peer.Values [MemberFor (jfieldID).Name] = value;
		}

		public static IntPtr GetObjectField (IntPtr jobject, IntPtr jfieldID) => As<IntPtr> (GetValue (jobject, jfieldID));
		public static int GetIntField (IntPtr jobject, IntPtr jfieldID) => As<int> (GetValue (jobject, jfieldID));
		public static bool GetBooleanField (IntPtr jobject, IntPtr jfieldID) => As<bool> (GetValue (jobject, jfieldID));
		public static long GetLongField (IntPtr jobject, IntPtr jfieldID) => As<long> (GetValue (jobject, jfieldID));
		public static float GetFloatField (IntPtr jobject, IntPtr jfieldID) => As<float> (GetValue (jobject, jfieldID));
		public static int GetStaticIntField (IntPtr jclass, IntPtr jfieldID) => As<int> (GetValue (jclass, jfieldID));
		public static void SetField (IntPtr jobject, IntPtr jfieldID, IntPtr value) => SetValue (jobject, jfieldID, value);
		public static void SetField (IntPtr jobject, IntPtr jfieldID, int value) => SetValue (jobject, jfieldID, value);
		public static void SetField (IntPtr jobject, IntPtr jfieldID, bool value) => SetValue (jobject, jfieldID, value);
		public static void SetField (IntPtr jobject, IntPtr jfieldID, long value) => SetValue (jobject, jfieldID, value);
		public static void SetField (IntPtr jobject, IntPtr jfieldID, float value) => SetValue (jobject, jfieldID, value);
		public static void SetStaticField (IntPtr jclass, IntPtr jfieldID, int value) => SetValue (jclass, jfieldID, value);

		public static IntPtr NewArray (IJavaObject [] array)
		{
			if (array == null)
				return IntPtr.Zero;
			var h = NewPeer ("[Ljava/lang/Object;");
			lock (sync)
				peers [h].Elements = (IJavaObject []) array.Clone ();
			return h;
		}

		/// <summary>
		/// transfer is ignored and the array's entry stays in the table, whereas Mono.Android
		/// deletes a local reference whose ownership was transferred.
		/// </summary>
		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			var source = PeerFor (array_ptr)?.Elements;
			if (source == null)
				return null;
			var result = Array.CreateInstance (element_type, source.Length);
			Array.Copy (source, result, source.Length);
			return result;
		}

		public static void CopyArray (IntPtr src, Array dest)
		{
			var source = PeerFor (src)?.Elements;
			if (source != null && dest != null)
				Array.Copy (source, dest, Math.Min (source.Length, dest.Length));
		}

		public static void CopyArray (Array src, IntPtr dest)
		{
			var target = PeerFor (dest)?.Elements;
			if (src != null && target != null)
				Array.Copy (src, target, Math.Min (src.Length, target.Length));
		}

		// The managed wrapper for a handle: its own peer, or a new one made through the activation
		// constructor (an interface or abstract class goes through its generated Invoker).
		internal static object CreatePeer (IntPtr handle, JniHandleOwnership transfer, Type type)
		{
			if (type.IsInterface || type.IsAbstract)
				type = type.Assembly.GetType (type.FullName + "Invoker") ?? type;
			if (type.IsInterface || type.IsAbstract)
				return null;
			var ctor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new [] { typeof (IntPtr), typeof (JniHandleOwnership) }, null);
			return ctor?.Invoke (new object [] { handle, transfer });
		}
	}
}

namespace Java.Interop
{
	using Android.Runtime;

	public static class EventHelper
	{
		public static void AddEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			var impl = implementor?.Target as TImplementor;
			if (impl == null) {
				impl = creator ();
				implementor = new WeakReference (impl, true);
				setListener (impl);
			}
			add (impl);
		}

		public static void RemoveEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			var impl = implementor?.Target as TImplementor;
			if (impl == null)
				return;
			remove (impl);
			if (empty (impl)) {
				unsetListener (impl);
				implementor = null;
				impl.Dispose ();
			}
		}
	}
}
