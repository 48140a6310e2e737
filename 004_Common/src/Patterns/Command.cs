namespace Common.Patterns {
    /// <summary>
    /// 命令模式类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Command<T> {
        /// <summary>
        /// 命令执行委托
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public delegate bool CommandExecuteHandler(T para);

        private T _oldPara;
        private T _para;
        private CommandExecuteHandler _handler;

        /// <summary>
        /// 构造命令实例
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="oldpara"></param>
        /// <param name="para"></param>
        public Command(CommandExecuteHandler handler, T oldpara, T para) {
            this._oldPara = oldpara;
            this._para = para;
            this._handler = handler;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <returns></returns>
        public bool ExecuteCommand() {
            // With no handler, both execute and undo return false without doing anything.
            return (this._handler != null) && this._handler(this._para);
        }

        /// <summary>
        /// 撤销命令
        /// </summary>
        /// <returns></returns>
        public bool UndoCommand() {
            return (this._handler != null) && this._handler(this._oldPara);
        }
    }
}
