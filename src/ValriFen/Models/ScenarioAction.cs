using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Models;

public class ScenarioAction
{
    private string kind = c.ew.bcr();

    private string param = c.ew.auk();

    private int num;

    public string Kind
    {
        get
        {
            return kind;
        }
        set
        {
            kind = value;
        }
    }

    public string Param
    {
        get
        {
            return param;
        }
        set
        {
            param = value;
        }
    }

    public int Num
    {
        get
        {
            return num;
        }
        set
        {
            num = value;
        }
    }

    public string Summary
    {
        get
        {
            if (Kind == c.ew.bcr())
            {
                return c.ew.bpd() + Param;
            }
            if (Kind == c.ew.bct())
            {
                return c.ew.bpe() + Param;
            }
            if (Kind == c.ew.bcv())
            {
                return c.ew.bpf() + Param;
            }
            if (Kind == c.ew.bcx())
            {
                return c.ew.bpg() + Param;
            }
            if (Kind == c.ew.bcz())
            {
                return $"{c.ew.bph()}{Num}{c.ew.bpi()}";
            }
            if (Kind == c.ew.bdb())
            {
                return c.ew.bpj() + Param;
            }
            return Param;
        }
    }
}
