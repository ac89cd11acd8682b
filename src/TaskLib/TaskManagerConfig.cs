/*
 * Carries what InitData needs: the transport, saved progress, the task groups and extra named
 * types to register.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TaskLib.Intercepts;
using Common;

namespace TaskLib
{
    public class TaskManagerConfig
    {
        public ITaskTransport TaskTransport;
        public IDictionary TaskProgress;
        public List<IDictionary> TasksConfig;
        public IDictionary<string, Type> RegisterTypeDict;
    }
}
