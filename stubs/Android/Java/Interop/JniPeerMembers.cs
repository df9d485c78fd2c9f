// Stand-in for Java.Interop.JniPeerMembers: the member table a binding calls its Java class through.
// It keeps the names; every call into Java throws, since no Java VM runs here.
using System;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; private set; }

        public Type ManagedPeerType { get; private set; }

        public JniType JniPeerType
        {
            // Reading this always throws, because the JniType constructor throws here; on a device
            // it loads the Java class.
            get { return new JniType(JniPeerTypeName); }
        }

        public JniInstanceMethods InstanceMethods { get; private set; }

        public JniStaticMethods StaticMethods { get; private set; }

        public JniInstanceFields InstanceFields { get; private set; }

        public JniStaticFields StaticFields { get; private set; }

        Exception Absent(string encodedMember)
        {
            return NoJvm.Error("the Java member '" + JniPeerTypeName + "." + encodedMember + "'");
        }

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>
            /// Creating a Java instance throws as well, so a bound constructor that calls this
            /// cannot finish here.
            /// </summary>
            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                throw members.Absent("<init>." + constructorSignature);
            }

            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw members.Absent("<init>." + constructorSignature);
            }

            public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }

            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }

            public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }

            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }

            public unsafe float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }
        }

        public sealed class JniStaticMethods
        {
            readonly JniPeerMembers members;

            internal JniStaticMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }

            public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }

            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            {
                throw members.Absent(encodedMember);
            }
        }

        public sealed class JniInstanceFields
        {
            readonly JniPeerMembers members;

            internal JniInstanceFields(JniPeerMembers members)
            {
                this.members = members;
            }

            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
            {
                throw members.Absent(encodedMember);
            }

            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
            {
                throw members.Absent(encodedMember);
            }
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers members;

            internal JniStaticFields(JniPeerMembers members)
            {
                this.members = members;
            }

            public JniObjectReference GetObjectValue(string encodedMember)
            {
                throw members.Absent(encodedMember);
            }
        }
    }
}
