/*
 * Registers classes by attribute: RegisterMarkedTypes puts each class of one assembly that carries
 * [Register] into the container, as one shared instance per container when Singleton is true and a
 * new instance per Resolve otherwise.
 */
using System;
using System.Reflection;

namespace Autofac
{
    /// <summary>
    /// 标记按其实现的接口注册到容器的类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        /// <summary>
        /// 是否注册为单例
        /// </summary>
        public bool Singleton { get; set; }
    }

    public static class RegisterExtensions
    {
        /// <summary>
        /// 注册程序集中所有标记了[Register]的类
        /// </summary>
        public static ContainerBuilder RegisterMarkedTypes(this ContainerBuilder builder, Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                var attribute = type.GetCustomAttribute<RegisterAttribute>();
                if (attribute == null) continue;
                // Only the implemented interfaces are registered, so resolving the class by its
                // own type fails.
                var registration = builder.RegisterType(type).AsImplementedInterfaces();
                if (attribute.Singleton) registration.SingleInstance();
            }
            return builder;
        }
    }
}
