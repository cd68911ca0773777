/*
 * Plain field holders for JSON messages; TencentLogin is sent to Android and parsed back from its
 * callback, where ret 0 means success.
 */
namespace AssemblyCSharp.ToTheFuture.Scripts.Utility {

    public class TencentLogin {
        public string loginObj;
        public string loginFun;
        public int type;
        public int ret;
    }

    public class TencentShare {
        public string obj;
        public string fun;
        public string imgPath;
        public string title;
        public string desc;
        public int ret;
    }
}
