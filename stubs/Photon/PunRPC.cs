// Stand-in for Photon PUN's PunRPC attribute (the library is not available here): marks methods callable by RPC.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
