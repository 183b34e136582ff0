/*
 * Kind of payload held in ReturnValue; with no converter attribute, System.Text.Json writes it as
 * its number.
 */
namespace Calsavex.Remote;

public enum RemoteControlExecutionResultType
{
    Text,
}
