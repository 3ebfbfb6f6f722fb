/*
 * Loads, decodes and saves master data files through a lazily created singleton. EasySaveAsync
 * runs a caller's coroutine that fills a memory stream, optionally encrypts the bytes and writes
 * them to disk. It reports the result through set_return_callback. Loading takes two calls:
 * EasyLoadBinary caches a file's raw bytes under its filename, then EasyDecode decrypts that
 * entry, removes it and passes the plain bytes to a parsing callback. ResetSourceDatas drops any
 * entries still cached.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class MasterSaveLoadAsync : MonoBehaviour
{
    private static MasterSaveLoadAsync m_instance = null;

    public static MasterSaveLoadAsync mInstance
    {
        get
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// Raw file bytes are keyed by filename alone, not the full path. Two paths that share a
    /// filename therefore share one slot.
    /// </summary>
    private Dictionary<string, byte[]> m_sourceDatas = new Dictionary<string, byte[]>();

    /// <summary>
    /// Creates the GameObject on first use and attaches it to CommonObject. OnDestroy clears
    /// m_instance, so the next call builds a fresh instance.
    /// </summary>
    public static MasterSaveLoadAsync GetInstance()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("MasterSaveLoadAsync");
            if (go != null)
            {
                m_instance = go.AddComponent<MasterSaveLoadAsync>();
                CommonObject.Instance.Attach(m_instance.gameObject);
            }
        }

        return m_instance;
    }

    public void OnApplicationQuit()
    {
        if (m_instance != null)
        {
            Destroy(m_instance);
        }
    }

    public void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    /// <summary>
    /// データを保存
    /// filename=保存ファイル名
    /// </summary>
    public IEnumerator EasySaveAsync(string path, string filename, bool encrypt, CallbackSaveAsync callback, System.Action<bool> set_return_callback)
    {

        // 指定パスの親ディレクトリがなければ作る
        bool is_failed = false;
        try
        {
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // Plain concatenation, so path must end in a separator: "dir/" + "a.bin" gives
            // "dir/a.bin".
            path = path + filename;
        }
        catch (System.Exception)
        {
            is_failed = true;
        }

        if (is_failed)
        {
            set_return_callback(false);
            yield break;
        }

        MemoryStream stream = new MemoryStream();
        bool is_success = false;
        // The caller's coroutine writes into the stream and reports success through this lambda.
        // is_success stays false unless it reports true.
        IEnumerator co = callback(stream, (r) => { is_success = r; });
        yield return StartCoroutine(co);    //  終了まで待機

        // MemoryStream.ToArray still works after Close, so the bytes can be read below.
        stream.Close();
        if (!is_success)
        {   //  入力失敗
            set_return_callback(false);
            yield break;
        }

        try
        {
            //  暗号化
            if (!is_failed)
            {
                byte[] readBin = stream.ToArray();
                if (encrypt) readBin = A.CommonUtil.Encrypt(readBin);

                // FileMode.Create truncates any existing file, so a save replaces the whole
                // previous content.
                using (Stream ws2 = File.Open(path, FileMode.Create, FileAccess.Write))
                {
                    ws2.Write(readBin, 0, readBin.Length);
                    ws2.Close();
                }

            }
        }
        catch (System.Exception)
        {
            is_failed = true;
        }

        if (is_failed)
        {
            set_return_callback(false);
            yield break;
        }

        // Each earlier exit reports false once; this is the only place that reports true.
        set_return_callback(true);
    }

    /// <summary>
    /// ファイルをバイナリで読み込み
    /// filename=保存ファイル名
    /// </summary>
    public bool EasyLoadBinary(string path, string filename)
    {
        bool is_failed = false;
        // ファイルが存在するかチェック（通常ありえない）
        try
        {
            path = path + filename;
            // A missing file or an invalid path returns false before anything is opened or cached.
            if (!System.IO.File.Exists(path))
            {   //  ファイルが存在しない時                
                is_failed = true;
            }
        }
        catch (System.Exception)
        {
            is_failed = true;
        }
        if (is_failed)
        {
            return false;
        }

        //	ファイルの内容をデコード
        using (Stream ws = File.Open(path, FileMode.Open, FileAccess.Read))
        {
            //	データ取得
            byte[] readBin = null;
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                // A read buffer of size A.CommonUtil.GetReadBufferSize(); the loop copies the file in chunks until Read
                // returns 0.
                var buffer = new byte[A.CommonUtil.GetReadBufferSize()];
                int read;
                while ((read = ws.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                ms.Close();
                readBin = ms.ToArray();
                ws.Close();
            }
            catch (System.Exception)
            {
                is_failed = true;
            }

            if (is_failed)
            {   //  読み込み失敗
                return false;
            }

            //	データの登録
            try
            {
                // Dictionary.Add throws on a duplicate key. That exception is caught and treated
                // as success, and the bytes already cached are kept.
                m_sourceDatas.Add(filename, readBin);
            }
            catch (System.Exception)
            {   // 二重登録
                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// ロードしたデータをデコード    
    /// filename=保存ファイル名
    /// id       =改ざんキーのID
    /// </summary>
    public delegate bool CallbackDecode(bool isNeed, int id, System.IO.Stream stream);
    public bool EasyDecode(string filename, bool decode, CallbackDecode callback, bool isNeed, int id)
    {
        // ロードされたかチェック
        byte[] bin = null;
        try
        {
            //	データを取得
            bin = m_sourceDatas[filename];
        }
        catch (System.Exception)
        {   //  ファイルがロードされていない
            return true;
        }

        //	デコード
        bool is_success = false;
        byte[] decode_bin = null;
        try
        {   //  必要に応じてA.CommonUtil.Decryptでデコードする
            // When decode is false, is_success stays false. The method then returns false without
            // running the callback, and the entry stays cached.
            if (decode)
            {
                // decode_bin and is_success are set only through these two callbacks. Whatever
                // they hold when Decrypt returns decides the result below.
                A.CommonUtil.Decrypt(bin, (r) => { decode_bin = r; }, (r) => { is_success = r; });
                m_sourceDatas.Remove(filename); //  不要になったので削除
            }
        }
        catch (System.Exception)
        {   //  解読失敗
            m_sourceDatas.Remove(filename);
        }

        if (!is_success)
        {
            return false;
        }

        //	コールバックの実行
        System.IO.MemoryStream ms = new System.IO.MemoryStream(decode_bin);
        // The callback parses the plain bytes, and its return value becomes EasyDecode's result.
        is_success = callback(isNeed, id, ms);
        ms.Close();

        return is_success;
    }

    /// <summary>
    /// 管理していたsourceDataをすべて削除する
    /// </summary>
    public void ResetSourceDatas()
    {
        m_sourceDatas.Clear();
    }

    public delegate IEnumerator CallbackSaveAsync(System.IO.Stream stream, System.Action<bool> set_return_callback);
}
