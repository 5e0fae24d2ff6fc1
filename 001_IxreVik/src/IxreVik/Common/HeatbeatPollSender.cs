/*
 * Sends a UDP heartbeat from a background loop. Start checks and parses its settings on the
 * calling thread, then runs a loop that calls selfTest each round and sends one packet through
 * Poll when it passes. Every error inside a round is logged, and the round still ends with the
 * wait.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using TorteRa;
using Microsoft.Extensions.Logging;
using System.Net.Sockets;

namespace IxreVik.Common
{
    // 心跳发送端: 周期性向接收端发包, 接收端据此判断本进程是否存活
    // 包内容 = 进程名(UTF-8).
    public static class HeatbeatPollSender
    {
        static LogWrapper log = MyLogManager.GetLogger("IxreVik.Common.HeatbeatPollSender", true);

        // 启动后台发送任务
        // selfTest: 运行前自检, 返回 false 则本轮不发
        // host/port: 目标接收端地址, 不传则默认 127.0.0.1:65123
        // intervalSecs: 发送间隔秒, 不传默认 10
        // name: 进程名, 即包内容
        public static void Start(
            Func<bool> selfTest,
            string name,
            string intervalSecs = null,
            string host = null, string port=null
            )
        {
            log.Info("HeatbeatPollSender Start");
            // The name check and both int.Parse calls run before the task starts. An empty name or
            // a non-numeric port or interval therefore throws to the caller, while later errors
            // are only logged.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new Exception($"HeatbeatPoll name cannot be null.");
            }
            string v_host = string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
            int v_port = int.Parse(string.IsNullOrEmpty(port) ? "65123" : port);
            int v_intervalSecs = int.Parse(string.IsNullOrEmpty(intervalSecs) ? "10" : intervalSecs);
            // 后台任务循环: 每 v_intervalSecs 秒检查一次; 自检通过才发心跳, 失败只记日志不发包
            // 即使服务无回应, 仍正常发送心跳
            try
            {
                // Start returns at once. The loop has no exit, so each call to Start begins
                // another loop that sends on its own schedule.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        try
                        {
                            if (selfTest())
                            {
                                Poll(name, v_host, v_port);
                            }
                            else
                            {
                                log.Warn("HeatbeatPollSender selfTest fail.");
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex.Message, ex);
                        }
                        // The delay comes after each round, so the first heartbeat goes out
                        // immediately and later ones follow about every interval plus the round's
                        // own time.
                        await Task.Delay(v_intervalSecs * 1000);
                    }
                });
            }
            catch (Exception ex)
            {
                // Only a failure to schedule the task lands here; errors inside the loop are
                // caught round by round above.
                log.Error(ex.Message, ex);
            }

        }

        // UDP 单发一个心跳包到接收端; 包内容 = 进程名(UTF-8).
        // UDP 无连接语义, 接收端可能并不存在; 发送库一般不抛异常,
        // 循环内的 try/catch 兜底, 即使发送失败循环继续.
        static void Poll(string name, string host, int port)
        {
            // A new UdpClient is created for each heartbeat and disposed when Poll returns; host
            // may be a host name or an address string.
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            using UdpClient udpClient = new UdpClient();
            udpClient.Send(bytes, bytes.Length, host, port);
            log.Info("HeatbeatPollSender.Poll name=" + name);
        }
    }
}
