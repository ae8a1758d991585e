/*
 * Emits, at run time, a handler for any void event-delegate type that packs the event's arguments
 * into an object array and passes that array and a bound invoker object to one given method.
 */
using System.Reflection;
using System.Reflection.Emit;
using System;

namespace Vallalia.Common.Ui.Behaviors.AttachedCommandBehavior
{
    public static class EventHandlerGenerator
    {
        public static Delegate CreateDelegate(Type eventHandlerType, MethodInfo methodToInvoke, object methodInvoker)
        {
            var invokeMethod = eventHandlerType.GetMethod("Invoke");
            // Only void delegate types are accepted, because the emitted body returns nothing.
            if ((invokeMethod.ReturnParameter?.ParameterType ?? typeof(void)) != typeof(void))
                throw new ApplicationException("Delegate has a return type. This only supprts event handlers that are void");

            var parameters = invokeMethod.GetParameters();

            // Slot 0 holds the invoker's type, so CreateDelegate below can close over it and leave
            // exactly the event's own parameters.
            var paramTypes = new Type[parameters.Length + 1];
            paramTypes[0] = methodInvoker.GetType();
            for (var ii = 0; ii < parameters.Length; ii++)
                paramTypes[ii + 1] = parameters[ii].ParameterType;

            var handler = new DynamicMethod("", null, paramTypes, typeof(EventHandlerGenerator));
            var generator = handler.GetILGenerator();

            var arrayLocal = generator.DeclareLocal(typeof(object[]));
            // The array has one extra slot. For a two-argument handler it has length 3: index 0
            // stays null and the arguments land at 1 and 2.
            generator.Emit(OpCodes.Ldc_I4, parameters.Length + 1);
            generator.Emit(OpCodes.Newarr, typeof(object));
            generator.Emit(OpCodes.Stloc, arrayLocal);

            for (var ii = 1; ii < parameters.Length + 1; ii++)
            {
                generator.Emit(OpCodes.Ldloc, arrayLocal);
                generator.Emit(OpCodes.Ldc_I4, ii);
                generator.Emit(OpCodes.Ldarg, ii);
                generator.Emit(OpCodes.Stelem_Ref);
            }

            generator.Emit(OpCodes.Ldloc, arrayLocal);
            generator.Emit(OpCodes.Ldarg_0);
            generator.EmitCall(OpCodes.Call, methodToInvoke, null);
            // Pop discards methodToInvoke's result, so that method must return a value, while the
            // handler itself returns void.
            generator.Emit(OpCodes.Pop);
            generator.Emit(OpCodes.Ret);

            // Binding methodInvoker fills the first parameter, so the delegate's signature matches
            // eventHandlerType.
            return handler.CreateDelegate(eventHandlerType, methodInvoker);
        }
    }
}
