/*
 * RPC command with one 64-byte text message; GoInGameServerSystem sends it per new connection.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

public struct ServerMessageRpcCommand : IRpcCommand
{
    public FixedString64Bytes message;
}
