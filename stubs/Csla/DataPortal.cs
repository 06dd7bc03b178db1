// Stands in for the CSLA .NET 3.x local data portal (Csla.DataPortal, [RunLocal]): creates the
// target and calls by reflection the DataPortal_XYZ method it declares for the criteria given.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Csla
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RunLocalAttribute : Attribute { }

    public static class DataPortal
    {
        private const BindingFlags Todos = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Create<T>() { return (T)Run(typeof(T), "DataPortal_Create", null, false, true); }
        public static T Create<T>(object criteria) { return (T)Run(typeof(T), "DataPortal_Create", criteria, true, true); }

        public static T Fetch<T>() { return (T)Run(typeof(T), "DataPortal_Fetch", null, false, false); }
        public static T Fetch<T>(object criteria) { return (T)Run(typeof(T), "DataPortal_Fetch", criteria, true, false); }

        public static void Delete(object criteria) { Run(TypeOf(criteria), "DataPortal_Delete", criteria, true, false); }

        public static T Execute<T>(T command) where T : CommandBase
        {
            Invoke(command, "DataPortal_Execute");
            return command;
        }

        // A criteria object is declared inside the business class it belongs to.
        private static Type TypeOf(object criteria)
        {
            Type t = criteria.GetType();
            return t.DeclaringType ?? t;
        }

        private static object Run(Type type, string method, object criteria, bool withCriteria, bool create)
        {
            object target = Activator.CreateInstance(type, true);
            var bo = target as Core.BusinessBase;
            if (bo != null && !create) bo.SetOld(); // already old while DataPortal_Fetch runs its rules
            if (withCriteria)
                Call(target, Find(type, method, criteria), new[] { criteria });
            else
                Call(target, Find(type, method, null), new object[0]);
            if (bo != null)
            {
                if (create) bo.SetNew();
                else bo.SetOld();
            }
            return target;
        }

        // Runs a parameterless DataPortal method (Insert/Update/DeleteSelf/Execute) on the object.
        internal static void Invoke(object target, string method)
        {
            Call(target, Find(target.GetType(), method, null), new object[0]);
        }

        // The method of that name whose single parameter accepts the criteria, else the one without
        // parameters, searched from the class itself up through its bases.
        private static MethodInfo Find(Type type, string name, object criteria)
        {
            for (int passo = criteria == null ? 1 : 0; passo < 2; passo++)
                for (Type t = type; t != null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Todos | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name) continue;
                        ParameterInfo[] p = m.GetParameters();
                        if (passo == 1 && p.Length == 0) return m;
                        if (passo == 0 && p.Length == 1 && p[0].ParameterType.IsInstanceOfType(criteria)) return m;
                    }
            throw new NotSupportedException(string.Format("{0}.{1}({2}) não implementado", type.Name, name,
                criteria == null ? "" : criteria.GetType().Name));
        }

        private static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(m.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
