/*
 * RPC command whose only payload is a 64-byte fixed text string.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

public struct ClientMessageRpcCommand : IRpcCommand
{
    public FixedString64Bytes message;
}
