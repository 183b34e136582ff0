using System;
using System.Linq;
using System.Threading.Tasks;
using Metalama.Framework.Advising;
using Metalama.Framework.Aspects;
using Metalama.Framework.Code;
using Metalama.Framework.Code.Collections;
using Calsavex.Logging;

namespace Calsavex.Aspects.Metalama.Synchronize
{
    /// <summary>
    /// Synchronizes access to object members, so that only one thread at the 
    /// same time can execute any object method/property.
    /// </summary>
    public class SynchronizeAttribute : TypeAspect
    {
        [Introduce(WhenExists = OverrideStrategy.Ignore)]
        private ILog _log = Log.Create<SynchronizeAttribute>();

        [Introduce(WhenExists = OverrideStrategy.Ignore)]
        private SynchronizeAsyncController _controller = new SynchronizeAsyncController();

        public override void BuildAspect(IAspectBuilder<INamedType> builder)
        {
            if (builder.Target is { TypeKind: TypeKind.Interface or TypeKind.Struct }) { return; }

            builder.Advice.IntroduceMethod(
                builder.Target,
                nameof(InitializeFirst),
                IntroductionScope.Instance,
                OverrideStrategy.Ignore,
                b => 
                    {
                        b.Accessibility = Accessibility.Public;
                    }
            );

            // Override type methods.
            if (SynchronizationParamsSettings.OnMethod)
            {
                var allMethods = from method in builder.Target.AllMethods
                                 where !method.IsImplicitlyDeclared &&
                                    !method.IsStatic &&
                                    !IsExitMethod(method.Attributes) &&
                                    method.Accessibility == Accessibility.Public
                                 select method;

                foreach (IMethod method in allMethods)
                {
                    if (method.Parameters.FirstOrDefault(parameter => parameter.Name == "callerName") is null)
                    {
                        builder.Advice.Override(method, nameof(OverrideMethod), args: 
                            new { callerName = method.Name });
                    }
                    else
                    {
                        builder.Advice.Override(method, nameof(OverrideMethod), args:
                            new { callerName = method.Name });
                    }
                }
            }

            // Override property setters.
            {
                var allProperties = from property in builder.Target.Properties
                                    where property.IsAutoPropertyOrField is null &&
                                        property.IsStatic is false &&
                                        property.Writeability == Writeability.All &&
                                        property.Accessibility == Accessibility.Public
                                    select property;
                var allFields = from field in builder.Target.Fields
                                where field.IsAutoPropertyOrField is null &&
                                    field.IsStatic is false &&
                                    field.Writeability == Writeability.All &&
                                    field.Accessibility == Accessibility.Public
                                select field;

                var members = allProperties.Concat(allFields.Cast<IFieldOrProperty>());

                foreach (var member in members)
                {
                    builder.Advice.OverrideAccessors(member, setTemplate: nameof(OverridePropertySetter));
                }
            }
        }

        private bool IsExitMethod(IAttributeCollection attributes)
        {
            foreach (var attr in attributes)
            {
                if (attr.Type.Is(typeof(ExitLockSynchronizationAttribute)))
                {
                    return true;
                }
            }

            return false;
        }

        [Introduce(WhenExists = OverrideStrategy.Ignore)]
        private void InitializeFirst()
        {

        }

        [Introduce(WhenExists = OverrideStrategy.Ignore)]
        public void AddRecorder()
        {

        }

        [Template]
        private dynamic? OverridePropertySetter(dynamic? value)
        {
            if (!SynchronizationParamsSettings.OnProperties)
            {
                return meta.Proceed();
            }

            try
            {
                _controller.EnterLock();

                return meta.Proceed();
            }
            catch (Exception e)
            {
#if DEBUG
                _log.Debug(e.Message + e.StackTrace);
#endif
                throw;
            }
            finally
            {
                _controller.ExitLock();
            }
        }

        [Template]
        private dynamic? OverrideMethod()
        {
            try
            {
                _controller.EnterLock();

                return meta.Proceed();
            }
            catch (Exception e)
            {
#if DEBUG
                _log.Debug(e.Message + e.StackTrace);
#endif
                throw;
            }
            finally
            {
                _controller.ExitLock();
            }
        }

        [Template]
        private async Task<dynamic?> OverrideAsyncMethod()
        {
            try
            {
                await _controller.EnterLockAsync();

                return await meta.ProceedAsync();
            }
            catch (Exception e)
            {
#if DEBUG
                _log.Debug(e.Message + e.StackTrace);
#endif
                throw;
            }
            finally
            {
                _controller.ExitLock();
            }
        }
    }
}
