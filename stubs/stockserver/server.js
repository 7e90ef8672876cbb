// Stands in for the partner stock service (www.stockserver.example/VnsService.svc/GetData) that /testingDemo.aspx
// pulls (Web.config VnsServiceURL): an HTTP server on 127.0.0.1:STOCKSERVER_PORT (8093) that reads the posted
// {"CompanyName","Date" (dd-MM-yyyy),"StockType"} and answers {"GetDataResult":[...]} from the partner's stock in
// STOCKSERVER_DATA (stock.json here): the stones of that company ("" for all) entered up to that date for
// StockType FULL, or entered on that date for any other type; every value as text, as the service sends it.
'use strict';

const fs = require('fs');
const http = require('http');
const path = require('path');

const PORT = Number(process.env.STOCKSERVER_PORT || 8093);
const DATA = process.env.STOCKSERVER_DATA || path.join(__dirname, 'stock.json');

function answer(q) {
  const [d, m, y] = String(q.Date || '').split('-');
  const date = y + '-' + m + '-' + d;
  if (!/^\d{4}-\d{2}-\d{2}$/.test(date)) throw new Error('Date must be dd-MM-yyyy');
  const rows = JSON.parse(fs.readFileSync(DATA, 'utf8'))
    .filter(s => !q.CompanyName || s.COMPANY === q.CompanyName)
    .filter(s => q.StockType === 'FULL' ? s.ENTRY_DATE <= date : s.ENTRY_DATE === date)
    .map(({ COMPANY, ENTRY_DATE, ...s }) => Object.fromEntries(Object.entries(s).map(([k, v]) => [k, String(v)])));
  return { GetDataResult: rows };
}

http.createServer((req, res) => {
  let body = '';
  req.on('data', c => body += c);
  req.on('end', () => {
    let status = 200, reply;
    try { reply = answer(JSON.parse(body)); }
    catch (e) { status = 400; reply = { Message: e.message }; }
    console.log(new Date().toISOString(), req.method, req.url, status, reply.GetDataResult ? reply.GetDataResult.length : '');
    res.writeHead(status, { 'Content-Type': 'application/json; charset=utf-8' });
    res.end(JSON.stringify(reply));
  });
}).listen(PORT, '127.0.0.1', () => console.log('Partner stock service stand-in on 127.0.0.1:' + PORT + ', data ' + DATA));
